/*
 * Holds one NetPatch component per group number on a single persistent GameObject and limits how
 * many patch downloads run at once. Concurrent counts running patches: starting one raises it,
 * while StopPatch and OnPatch events with a type above 1 lower it. Requests beyond MaxConcurrent
 * wait in a bounded queue that Update drains at most every half second. Update also turns on
 * polling, which starts groups one per tick if ResourceManager reports them assigned. The class is
 * not a MonoBehaviour, so its owner must call Update. Groups with pending removal data in
 * AssetDeleter are not started unless bPassDeleter is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PatchManager
{
	public string	FileURI			= "file:///";
	public string 	Extension		= "scene";
	public string 	RemoteHost;
	public string 	PatchDirectory;
	public string	GameDirectory;
	public int		PollingTime;

	public NetPatch.PatchEventMethod	OnPatchEvent;

	public int 		MaxConcurrent	= 1;
	public int 		MaxWaiting		= 1;

	public string 	MacAddress;
	public string 	NetworkProvider;
	public string 	DeviceType;
	public string 	DeviceOs;

	/// <summary>
	/// Keyed by group; GetGroup and polling rely on this dictionary's enumeration order to turn an
	/// index into a group.
	/// </summary>
	private Dictionary<int, NetPatch> _AllPatch = new Dictionary<int, NetPatch>();
	private Queue<int> _WaitQueue = new Queue<int>();

	private int 		Concurrent;
	private GameObject  _GameObject;

	private bool 		_bEnablePolling;
	private int 		_nCurrentPolling;

	private float 		_fLastPolling;
	private float 		_fLastUpdate;

	public PatchManager( GameObject GameObj = null )
	{
		_GameObject 				= GameObj;
		if( _GameObject == null ) {
			_GameObject				= new GameObject();
		}
		
		UnityEngine.Object.DontDestroyOnLoad( _GameObject );
		// Add calls Initialize itself after the fields are filled in.
		NetPatch.AutoInitialize = false;
		
		_fLastPolling	= _fLastUpdate 		= Time.time;
	}
	
	public void Update()
	{
		// Limits the work below to one pass per half second, however often Update is called.
		if( ( Time.time - _fLastUpdate ) <= 0.5 ) {
			return;
		}
		_fLastUpdate	= Time.time;

		if( _WaitQueue.Count > 0 && IsAvailable() ) {
			StartPatch( _WaitQueue.Dequeue(), true );
		}
		
		// PollingTime is in seconds; with 60, a new sweep over all groups begins every minute,
		// while 0 turns periodic sweeps off.
		if( PollingTime > 0 && ( Time.time - _fLastPolling ) > PollingTime ) {
			_fLastPolling	= Time.time;
			EnablePolling();
		}
		Polling();
	}

	public void EnablePolling( bool bEnable = true )
	{
		Debug.Log( "EnablePolling: " + bEnable, Debug.PrintLevel.all );
		_bEnablePolling 			= bEnable;
	}

	public void Polling()
	{
		if( _AllPatch.Count <= 0 ) {
			return;
		}
		if( !_bEnablePolling ) {
			return;
		}
		// A sweep ends once the index passes the last group, and polling then stays off until
		// re-enabled.
		if( _nCurrentPolling >= _AllPatch.Count ) {
			_nCurrentPolling		= 0;
			EnablePolling( false );
			return;
		}
		// Needs an empty wait queue as well as a free slot, so queued requests start before polled
		// ones.
		if( IsAvailable(true) )
		{
			int nGroup				= GetGroup( _nCurrentPolling++ );
			if( ResourceManager.Instance.IsAssignGroup( nGroup ) )
			{
				StartPatch( nGroup );
			}
		}
	}

	public GameObject CreateGameObject( string strName )
	{
		int nGroup = GetNetPatch( strName, true );

		return _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup].CreateGameObject( strName ) : null;
	}

	public void Add( int nGroup, string strTitle, string strSceneBundle = "" )
	{
		Add( nGroup, strTitle, RemoteHost, strSceneBundle );
	}

	public void Add( int nGroup, string strTitle, string strRemoteHost, string strSceneBundle = "" )
	{
		// Re-adding an existing group reuses its component and overwrites its settings. The device
		// fields are set after Initialize, so Initialize does not see them.
		NetPatch Patch 				= _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup] : _GameObject.AddComponent<NetPatch>();
		Patch.Title 				= strTitle;
		Patch.PatchCode				= strTitle;
		Patch.RemoteHost			= strRemoteHost;
		Patch.SceneBundle 			= strSceneBundle;
		Patch.PatchDirectory		= PatchDirectory;
		Patch.GameDirectory			= GameDirectory;
		Patch.FileURI				= FileURI;
		Patch.Extension 			= Extension;
		Patch.Group					= nGroup;
		Patch.OnPatchEvent			= OnPatch;
		Patch.Initialize();
		Patch.MacAddress			= MacAddress;
		Patch.NetworkProvider		= NetworkProvider;
		Patch.DeviceType			= DeviceType;
		Patch.DeviceOs				= DeviceOs;

		_AllPatch[nGroup] 		= Patch;
	}

	public string GetTitleName( int nGroup )
	{
		if (!_AllPatch.ContainsKey(nGroup)) {
			return string.Empty;
		}
		return _AllPatch[nGroup].Title;
	}

	public bool AddBundle( string strBundle, int nGroup = 0 )
	{
		if( _AllPatch.ContainsKey( nGroup ) ) {
			_AllPatch[nGroup].AllBundles.Add( strBundle );
			return true;
		}
		return false;
	}

	public bool IsBundleExist( string strBundle )
	{
		// True only when some group both lists the bundle and reports it present.
		return GetNetPatch( strBundle ) >= 0;
	}

	public bool IsBundleExist( int nGroup )
	{
		return _AllPatch.ContainsKey( nGroup ) && _AllPatch[nGroup].IsAllBundlesExist();
	}

	public  bool LoadBundle( string strBundle, bool bAsync = false )
	{
		return LoadBundle( GetNetPatch( strBundle ), strBundle, bAsync );
	}

	public  bool LoadBundle( int nGroup, string strBundle, bool bAsync = false )
	{
		return _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup].LoadBundle( strBundle, bAsync ) : false;
	}

	public  bool LoadBundleAsync( string strBundle )
	{
		return LoadBundle( strBundle, true );
	}

	public  bool LoadSceneBundle( string strBundle, bool bAsync = false )
	{
		return LoadSceneBundle( GetNetPatch( strBundle ), strBundle, bAsync );
	}

	public  bool LoadSceneBundle( int nGroup, string strBundle, bool bAsync = false )
	{
		return _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup].LoadSceneBundle( strBundle, bAsync ) : false;
	}

	public  bool LoadSceneBundleAsync( string strBundle )
	{
		return LoadSceneBundle( strBundle, true );
	}

	/// <summary>
	/// The loop ends, rather than skipping, at the first group whose title has pending removal
	/// data, so later groups are not started on this call.
	/// </summary>
	public void StartPatch()
	{
		foreach( KeyValuePair< int, NetPatch > Pair in _AllPatch )
		{
			if( !IsAvailable() )
				break;

			if ( !string.IsNullOrEmpty(MonoSingleton<AssetDeleter>.Instance.GetRemoveData(GetTitleName(Pair.Key))) ){
				break;
			}

			Pair.Value.StartPatch();

			Concurrent++;
		}
	}

	public void StartPatch( string strBundle, bool bForce = false )
	{
		StartPatch( GetNetPatch( strBundle ), bForce );
	}

	/// <summary>
	/// When all slots are busy, a normal request is queued instead of started. MaxWaiting 1 with a
	/// full queue drops the oldest entry for the new one, 0 queues nothing, and a negative value
	/// queues without limit. A forced request instead stops the first in-progress patch to free a
	/// slot.
	/// </summary>
	public void StartPatch( int nGroup, bool bForce = false, bool bPassDeleter = false )
	{
		if( !_AllPatch.ContainsKey( nGroup ) ) {
			return;
		}

		if (bPassDeleter) {
			MonoSingleton<AssetDeleter>.Instance.DeleteRemoveData(this.GetTitleName(nGroup));
		}
		else if ( !string.IsNullOrEmpty(MonoSingleton<AssetDeleter>.Instance.GetRemoveData(GetTitleName(nGroup))) ){
			return;
		}

		if( !IsAvailable() )
		{
			if( !bForce )
			{
				if( _WaitQueue.Contains( nGroup ) ) {
					return;
				}
				if( MaxWaiting > 0 && _WaitQueue.Count >= MaxWaiting ) {
					_WaitQueue.Dequeue();
				}
				if( MaxWaiting < 0 || _WaitQueue.Count < MaxWaiting ) {
					_WaitQueue.Enqueue( nGroup );
				}
				return;
			}

			foreach(KeyValuePair< int, NetPatch > Pair in _AllPatch)
			{
				if( Pair.Value.IsProgress() )
				{
					StopPatch( Pair.Key );
					break;
				}
			}
		}

		if( IsAvailable() ) 
		{
			_AllPatch[nGroup].StartPatch();
			Concurrent++;
		}
	}

	public void StopPatch()
	{
		foreach( KeyValuePair< int, NetPatch > Pair in _AllPatch )
		{
			Pair.Value.StopPatch();
		}
		
		// Resets the count outright, since every patch was just stopped.
		Concurrent = 0;
	}

	public void StopPatch( int nGroup )
	{
		if( _AllPatch.ContainsKey( nGroup ) )
		{
			_AllPatch[nGroup].StopPatch();
			if( Concurrent > 0 ) {
				Concurrent--;
			}
		}
	}

	/// <summary>
	/// Starts the scene safely (NOTE: Do not use this when you use your own scene manager).
	/// </summary>
	/// <returns><c>true</c>, if scene was started, <c>false</c> otherwise.</returns>
	public bool StartPatchScene()
	{
		List< int > AllScene	= new List< int >();
		foreach( KeyValuePair< int, NetPatch > it in _AllPatch )
		{
			AllScene.Add( it.Key );
		}
		return StartPatchScene( AllScene );
	}

	/// <summary>
	/// Stops at the first group that cannot start at once. It reports true even if StartPatch
	/// returned early for removal data.
	/// </summary>
	public bool StartPatchScene( List< int > AllScene )
	{
		bool bStartedScene 		= false;
		foreach( int It in AllScene )
		{
			if( !IsAvailable(true) )
				break;

			StartPatch( It );
			bStartedScene 		= true;
		}

		return bStartedScene;
	}

	public bool IsLatest( string strBundle )
	{
		return IsLatest( GetNetPatch( strBundle ) );
	}

	public bool IsLatest( int nGroup )
	{
		return _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup].IsLatest() : false;
	}

	public double GetProgress( int nGroup )
	{
		return _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup].GetProgress() : 0f;
	}

	public void Reset( int nGroup, bool bVersion = false )
	{
		if( _AllPatch.ContainsKey( nGroup ) ) {
			_AllPatch[nGroup].Reset( bVersion );
		}
	}

	public void OnPatch( int nType, int nGroup, object Args = null )
	{
		// Event types above 1 release a slot; the count never drops below 0.
		if( nType > 1 && Concurrent > 0 ) {
			Concurrent--;
		}

		if( OnPatchEvent != null ) {
			OnPatchEvent( nType, nGroup, Args );
		}
	}

	/// <summary>
	/// A negative MaxConcurrent means no limit. With MaxConcurrent 1, Concurrent 0 and one queued
	/// group, the plain check passes while the wait-aware check fails.
	/// </summary>
	public bool IsAvailable( bool bCheckWait = false )
	{
		return ( MaxConcurrent < 0 || Concurrent < MaxConcurrent ) && ( !bCheckWait || 0 >= _WaitQueue.Count );
	}

	/// <summary>Whether the wait queue is full, so a new download request would push out a waiting one.</summary>
	public bool IsReachWaitQueueLimit()
	{
		return MaxWaiting >= 0 && _WaitQueue.Count >= MaxWaiting;
	}

	public List< string > GetAllBundles( int nGroup )
	{
		return _AllPatch.ContainsKey( nGroup ) ? _AllPatch[nGroup].AllBundles : null;
	}

	public int GetGroup( int nIndex )
	{
		// Walks the dictionary on every call, so the cost grows with the number of groups.
		if( nIndex < 0 || nIndex >= _AllPatch.Count ) {
			return -1;
		}
		int nCurrentIndex = 0;
		foreach( KeyValuePair< int, NetPatch > Pair in _AllPatch )
		{
			if( nCurrentIndex++ == nIndex ) {
				return Pair.Key;
			}
		}
		return -1;
	}

	/// <summary>
	/// Retrieves the index by searching name of the bundle.
	/// </summary>
	/// <returns>The index by bundle name.</returns>
	/// <param name="strBundle">String bundle.</param>
	private int GetNetPatch( string strBundle, bool bCheckExist = true )
	{
		// Returns the first group listing the bundle; with bCheckExist that group must also have
		// it present, otherwise -1, which every group lookup then rejects.
		if( string.IsNullOrEmpty( strBundle ) ) {
			return -1;
		}
		
		foreach( KeyValuePair< int, NetPatch > it in _AllPatch )
		{
			if( it.Value.IsContainBundle( strBundle ) ) {
				if( !bCheckExist || it.Value.IsBundleExist( strBundle ) ) {
					return it.Key;
				}
			}
		}
		return -1;
	}


	public string[] GetTitleArray()
	{
		// Titles come out in the dictionary's enumeration order.
		string[] Results = new string[_AllPatch.Count];
		int nIndex = 0;
		
		foreach (KeyValuePair< int, NetPatch > it in _AllPatch)
		{
			
			Results[nIndex] = it.Value.Title;
			nIndex++;
		}
		return Results;
	}

	
}
