/*
 * Keeps a JSON file list that maps each game title to its versions, and each version to an entry
 * with a seqnum and a data block, and answers per-title questions from it. The list is parsed from
 * a local file or downloaded by coroutines from up to two URLs, each kept in its own dictionary
 * slot (S3 or TS). The m_bLoadFileResult flag is set only after a successful parse, and most
 * queries return empty results until it is true. After a download, the titles needing an update
 * are found by comparing file-list seqnums with seqnums stored in PlayerPrefs. Bundles whose
 * stored seqnum no longer matches are handed to AssetDeleter. Init sets the configuration and
 * starts both downloads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

public class PatchFileService : MonoSingleton<PatchFileService>
{
	private const string DEFAULT_KEY_PREFIX = "Patch-SequenceNum-";
	private const string DEFAULT_SAVE_FILE_NAME = "filelist.json";
	private const string DEFAULT_APP_VERSION = "1.0.0";
	private const int DEFAULT_OBJECT_SEQUENCE_NUM = 0;

	/// <summary>
	/// Supplied by the caller through Init; UpdateGameList treats a false result as "bundle
	/// missing" and marks that title for update even when its seqnum matches.
	/// </summary>
	public delegate bool IsBundleExistDelegate( string gameTitile );
	public IsBundleExistDelegate IsBundleExist;

	private string m_sFileListUrl_S3;
	private string m_sFileListUrl_TS;

	private IDictionary m_ResultDic_S3;
	private IDictionary m_ResultDic_TS;
	private IDictionary m_DebugResult;
	/// <summary>
	/// Prefers the S3 list, then the TS list; when neither has loaded it logs an error and returns
	/// null.
	/// </summary>
	public IDictionary ResultDic
	{
		get
		{
			if( m_ResultDic_S3 != null ){
				return m_ResultDic_S3;
			}
			else if( m_ResultDic_TS != null ){
				return m_ResultDic_TS;
			}
			else{
				Debug.LogError( "FileList resultDic is null!" );
				return m_ResultDic_S3;
			}
		}
	}
	/// <summary>
	/// Both coroutines started by UpdateFileList write this one flag, resetting it at start and
	/// setting it on success, so it holds whatever the last writer left.
	/// </summary>
	private bool m_bLoadFileResult = false;

	public bool bFileListReady
	{
		get
		{
			return m_bLoadFileResult;
		}
	}

	private string m_sWriteFolderPath;
	public override void Initialize()
	{
		Debug.Log( "PatchFileService Initialize", Debug.PrintLevel.all );
		m_sWriteFolderPath = Application.persistentDataPath;
		DontDestroyOnLoad( m_GameObject );
	}

	private string m_sVersion = DEFAULT_APP_VERSION;
	/// <summary>
	/// 当前版本
	/// </summary>
	public string APPVersion
	{
		get
		{
			return m_sVersion;
		}
		set
		{
			if( string.IsNullOrEmpty( value ) )
				m_sVersion = DEFAULT_APP_VERSION;
			else
				m_sVersion = value;
		}
	}

	private string m_sFileName = DEFAULT_SAVE_FILE_NAME;
	/// <summary>
	/// 保存到本地的filelist文件名
	/// </summary>
	public string FileListFileName
	{
		get
		{
			return m_sFileName;
		}
		set
		{
			if( string.IsNullOrEmpty( value ) )
				m_sFileName = DEFAULT_SAVE_FILE_NAME;
			else
				m_sFileName = value;
		}
	}

	private string m_sKeyPrefix = DEFAULT_KEY_PREFIX;
	/// <summary>
	/// 游戏seqnum存储key前缀
	/// </summary>
	public string KeyPrefix
	{
		get
		{
			return m_sKeyPrefix;
		}
		set
		{
			if( string.IsNullOrEmpty( value ) )
				m_sKeyPrefix = DEFAULT_KEY_PREFIX;
			else
				m_sKeyPrefix = value;
		}
	}

	public void SetFileListUrl( string url )
	{
		m_sFileListUrl_S3 = url;
	}

	public bool LoadFileListFromLocal( bool bUpdateGameList = false )
	{
		bool result = false;
		// The folder comes from Initialize, which must run first or the path starts with an empty
		// prefix.
		string filepath = m_sWriteFolderPath + "/" + m_sFileName;
		
		Debug.Log( "LoadFileListFromLocal", Debug.PrintLevel.all);

		m_bLoadFileResult = false;

		if( System.IO.File.Exists( filepath ) )
		{
			StreamReader file = new StreamReader( filepath );
			string text = file.ReadToEnd();
			file.Close();
			
			Debug.Log( text, Debug.PrintLevel.all) ;
			object obj = MiniJSON.Json.Deserialize( text );
	
			if( obj is IDictionary )
			{
				// A local file always fills the S3 slot, so ResultDic returns it ahead of any TS
				// list.
				m_ResultDic_S3 = ( IDictionary )obj;
				result = true;
				if( bUpdateGameList )
					UpdateGameList();
			}
			else
			{
				Debug.LogError( "LoadFileListFromLocal obj is not IDictionary" );
			}
		}
		
		if (result)
			m_bLoadFileResult = true;

		return result;
	}

	public void LoadFileListFromServer( string url, bool bUpdateGameList = false )
	{
		// With no network the coroutine is not started and the ready flag keeps its previous
		// value.
		if (!DeviceInformation.IsNetConnect())
			return;
		StartCoroutine( LoadFileListFromServerProc(url, bUpdateGameList) ); 
	}

	/// <summary>
	/// A missing URL, a request error or a body that is not a JSON object each end the coroutine
	/// with the flag still false; parse exceptions are logged and then treated as a non-object.
	/// </summary>
	IEnumerator LoadFileListFromServerProc( string url, bool bUpdateGameList = false, CloudType type=CloudType.S3 )
	{
		m_bLoadFileResult = false;
		if( string.IsNullOrEmpty(url) )
		{
			Debug.LogError( "LoadFileListFromServerProc url is null" );
			yield break;
		}

		WWW www = new WWW( url );
		yield return www;
		if( !string.IsNullOrEmpty(www.error) )
		{
			Debug.LogError( www.error );
			yield break;
		}

		object obj = null;
		try
		{
			obj = Json.Deserialize( www.text );
		}
		catch( Exception ex )
		{
			Debug.LogError( "www.text format is incorrect,ex:" + ex.ToString() );
		}

		if( !( obj is IDictionary ) )
		{
			Debug.LogError( "obj is not IDictionary" );
			yield break;
		}

		Debug.LogWarning( "*********************** Patch FileList ************************" );
		Debug.Log( "*********************** Patch FileList ************************", Debug.PrintLevel.all );
		Debug.Log( "*********************** Patch FileList ************************", Debug.PrintLevel.all );
		Debug.LogWarning( "*********************** Patch FileList ************************" );
		if ( type == CloudType.S3 ){
			m_ResultDic_S3 = ( IDictionary )obj;
		}
		else{
			m_ResultDic_TS = ( IDictionary )obj;
		}

		m_bLoadFileResult = true;

		if( bUpdateGameList )
			UpdateGameList();

        // Runs after every successful download, whether or not the game list was rebuilt.
        DeleteAstBundByVersionAndSequenceNum();

		Debug.Log( "LoadFileListFromServerProc Success", Debug.PrintLevel.all );
	}

    /// <summary>
    /// Walks title, then version, then the "seqnum" field; any missing level gives 0, which callers
    /// read as "version not listed".
    /// </summary>
    public int GetSequenceNumFromFileListVersion( string gameTitle, string version )
    {
        int retVal = 0;
        if (ResultDic.Contains(gameTitle))
        {
            object obj = ResultDic[gameTitle];
            if (obj is IDictionary)
            {
                IDictionary gameDic = (IDictionary)obj;
                if (gameDic.Contains(version))
                {
                    object verrsionObj = gameDic[version];
                    if (verrsionObj is IDictionary)
                    {
                        IDictionary versionData = (IDictionary)verrsionObj;
                        retVal = System.Convert.ToInt32(versionData["seqnum"]);
                    }
                }
            }
        }
        return retVal;
    }
    public string GetLastestVersionFromFileList( string gameTitle, string version )
    {
        return GetLastestVersionFromFileList( ResultDic, gameTitle, version );
    }

    /// <summary>
    /// Picks the listed version equal to the requested one, or else the highest listed version
    /// below it. For request "1.2.3" with keys "1.0.0", "1.2.0" and "1.3.0", the search gives
    /// "1.0.0", then "1.2.0", and skips "1.3.0", returning "1.2.0". An exact match stops the
    /// search. If no key is at or below the request, "0.0.0" is returned.
    /// </summary>
    private string GetLastestVersionFromFileList( IDictionary fileList, string gameTitle, string version )
    {
        string lastestVersion = "0.0.0";
        Version v;
        int compareResult = 0;
        string[] sArray = version.Split( '.' );
        if( sArray.Length > 4 )
        {
            v = new Version( sArray[0] + "." + sArray[1] + "." + sArray[2] + "." + sArray[3] );
        }
        else
        {
            v = new Version( version );
        }
        
        if ( fileList != null && fileList.Contains( gameTitle ) )
        {
            IDictionary versionArrayUsePointAsArrayAtt = ( IDictionary )fileList[ gameTitle ];
            foreach( string customerVersionToken in versionArrayUsePointAsArrayAtt.Keys )
            {
                Version firstCustomerVersion = new Version( customerVersionToken );
                compareResult = v.CompareTo( firstCustomerVersion );
                if( compareResult == 0 )
                {
                    lastestVersion = customerVersionToken;
                    break;
                }
                if( compareResult > 0 )
                {
                    Version lastestCustomerVersion = new Version( lastestVersion );
                    if ( firstCustomerVersion.CompareTo( lastestCustomerVersion ) > 0 )
                    {
                        lastestVersion = customerVersionToken;
                    }
                }
            }
        }

        return lastestVersion;
    }

    /// <summary>
    /// 从filelist中获取seqnum
    /// 规则：如果filelist找不到指定版本(seqnum==0)，则搜索最大版后再找seqnum
    /// </summary>
    /// <param name="gameTitle"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    int GetSequenceNumFromFileList( string gameTitle, string version = "" )
	{
		// Two lookups: the exact version first, then the closest listed version at or below it.
		// For example, a request for "1.2.3" with no such key falls back to the seqnum of "1.2.0".
		int retVal = 0;
		
		if( string.IsNullOrEmpty(version) )
			version = m_sVersion;

		if( ResultDic != null && ResultDic.Contains( gameTitle ) )
		{
			retVal = GetSequenceNumFromFileListVersion( gameTitle, version );
            if( retVal == 0 )
			{
				version = GetLastestVersionFromFileList( gameTitle, version );
				retVal = GetSequenceNumFromFileListVersion( gameTitle, version );
			}
		}
		return retVal;
	}

    /// <summary>
    /// Only titles that already have a stored seqnum are checked. A stored 5 against a file-list 6
    /// for the device's real version puts that title on the deletion list; the whole list goes to
    /// AssetDeleter even when it is empty.
    /// </summary>
    void DeleteAstBundByVersionAndSequenceNum()
    {
        Debug.LogWarning( "---------------------DeleteAstBundByVersionAndSequenceNum---------------------" );
        List<string> removeList = new List<string>();
        string gameRealVersion = DeviceInformation.GameRealVersion();

        if( ResultDic != null ) 
        {
            foreach( string gameTitile in ResultDic.Keys )
            {
				// Keys are built from the default prefix here, not from KeyPrefix.
				string keyPrefix = DEFAULT_KEY_PREFIX;
				string key = keyPrefix + gameTitile;
				if( !PlayerPrefs.HasKey( key ) ) 
                {
                    continue;
                }
                int filelistSeqnum = PlayerPrefs.GetInt( key, 0 );
                int currSeqnum = GetSequenceNumFromFileList( gameTitile, gameRealVersion );

                if ( filelistSeqnum != currSeqnum ) 
                {
                    removeList.Add( gameTitile );
                }
            }
        }
            
        MonoSingleton<AssetDeleter>.Instance.DeleteAllAssetBundle(removeList);
    }

	/// <summary>
	/// 使用 Sequence_Num 来检测 IsUpdate_By_GameTitle
	/// </summary>
	void UpdateGameList( string version = "" )
	{
		// Rebuilds m_sUpdateGameList from scratch. A title is added when PlayerPrefs has no stored
		// seqnum for it, when the IsBundleExist delegate reports its bundle missing, or when the
		// stored seqnum differs from the file-list seqnum. For example, stored 5 and file 6 gives
		// an update.
		int seqnum;
		int localSeqnum;
		string key;
		bool result = false;

		if( string.IsNullOrEmpty(version) )
			version = m_sVersion;

		m_sUpdateGameList.Clear();

		if( ResultDic == null )
			Debug.LogError( "UpdateGameList, m_ResultDic == NULL" );
		
		if( m_bLoadFileResult && ResultDic != null ) 
		{
			foreach( string gameTitile in ResultDic.Keys ) 
			{
				result = false;

				seqnum = GetSequenceNumFromFileList( gameTitile, version );
				key = m_sKeyPrefix + gameTitile;
				
				if ( PlayerPrefs.HasKey( key ) ) 
				{
					if( IsBundleExist != null && IsBundleExist(gameTitile) == false )
						result = true;

					if( !result )
					{
						localSeqnum = PlayerPrefs.GetInt( key, 0 );
						if( localSeqnum != seqnum ) 
							result = true;
					}
				} 
				else 
				{
					result = true;
				}
				
				if( result )
					m_sUpdateGameList.Add( gameTitile );
			}
		}
		
		Debug.Log( "UpdateGameList finish , m_sUpdateGameList size:" + m_sUpdateGameList.Count, Debug.PrintLevel.all );
	}

	public void UpdateFileList( bool bUpdateGameList = true )
	{
		if (!DeviceInformation.IsNetConnect())
			return;
		
		StartCoroutine( LoadFileListFromServerProc(m_sFileListUrl_S3, bUpdateGameList, CloudType.S3) );
		StartCoroutine( LoadFileListFromServerProc(m_sFileListUrl_TS, bUpdateGameList, CloudType.TS) );
	}

	/// <summary>
	/// Yields on the nested coroutine, so the game list is rebuilt only after the S3 download has
	/// finished; only the S3 URL is fetched.
	/// </summary>
	IEnumerator UpdateFileListProc( bool bUpdateGameList = true )
	{
		yield return StartCoroutine( LoadFileListFromServerProc( m_sFileListUrl_S3 , false, CloudType.S3) );

		if( m_bLoadFileResult && bUpdateGameList )
			UpdateGameList();

		Debug.Log( "UpdateFileList m_bLoadFileResult:" + m_bLoadFileResult, Debug.PrintLevel.all );
	}


	List<string> m_sUpdateGameList = new List<string>();
	/// <summary>
	/// Matching ignores case through ToLower on both sides; before a successful load every title
	/// reports false.
	/// </summary>
	public bool IsUpdateByGameTitle( string gameTitle )
	{
		bool result = false;
		
		if( m_bLoadFileResult && m_sUpdateGameList.Count > 0 )
		{
			for( int i=0; i<m_sUpdateGameList.Count; i++ ) 
			{
				if( gameTitle.ToLower() == m_sUpdateGameList[i].ToLower() ) 
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// An entry passes only with seqnum above 0 and data.state equal to 0. For example, seqnum 3
	/// with state 1 fails, and seqnum 0 fails without state being read.
	/// </summary>
	bool IsDownloadDataLegal( object data )
	{
		bool result = true;
		int seqnum = 0;
		int state;
		IDictionary childData = null, innerData = null;
		
		childData = ( IDictionary )data;
		seqnum = System.Convert.ToInt32( childData["seqnum"] );
		
		if( seqnum <= 0 )
			result = false;
		
		if( result )
		{
			innerData = ( IDictionary )childData["data"];
			state = System.Convert.ToInt32( innerData["state"] );
			
			if( state != 0 )
				result = false;
		}
		
		return result;
	}
	
	/// <summary>
	/// For players whose IP country is "CN" the TS list is preferred, and for others the S3 list is
	/// preferred; either falls back to the other list when it is null. Without PlayerData,
	/// ResultDic's S3-first order applies. The entry for the closest version at or below the
	/// request is returned, or null if it is missing or fails IsDownloadDataLegal.
	/// </summary>
	public object GetDownloadData( string gameTitle, string version = "" )
	{
		IDictionary resDic = null;
		if( PlayerData.Instance != null ) {
			if( PlayerData.Instance.m_sIPCountry == "CN" ) {
				if( m_ResultDic_TS != null ) {
					resDic = m_ResultDic_TS;
					Debug.Log( "[PatchFileService] GetDownloadData : Player country is CN, use TS", Debug.PrintLevel.all );
				}
				else {
					resDic = m_ResultDic_S3;
					Debug.Log( "[PatchFileService] GetDownloadData : Player country is CN, use S3", Debug.PrintLevel.all );
				}
			} else {
				if( m_ResultDic_S3 != null ) {
					resDic = m_ResultDic_S3;
					Debug.Log( "[PatchFileService] GetDownloadData : Player country is not CN, use S3", Debug.PrintLevel.all );
				}
				else {
					resDic = m_ResultDic_TS;
					Debug.Log( "[PatchFileService] GetDownloadData : Player country is not CN, use TS", Debug.PrintLevel.all );
				}
			}
		} else {
			resDic = ResultDic;
		}
		
		// Keeps the chosen dictionary in m_DebugResult, which nothing shown reads.
		m_DebugResult = resDic;
		string ipCountry = PlayerData.Instance != null ? PlayerData.Instance.m_sIPCountry : string.Empty;
		LogCtrl.Instance.LogPlayerEvent( LogCtrl.EVENT_ID.CLOUD_SITE, resDic == m_ResultDic_S3 ? "S3" : "TS", ipCountry );
		object retVal = null;
		
		if( string.IsNullOrEmpty( version ) )
			version = m_sVersion;
		
		if( m_bLoadFileResult && resDic != null && resDic.Contains( gameTitle ) ) 
		{
            string lastestVersion = GetLastestVersionFromFileList( resDic, gameTitle, version );

			IDictionary data = ( IDictionary )resDic[gameTitle];
			if( data.Contains( lastestVersion ) ) 
			{
				retVal = data[lastestVersion];
				if( !IsDownloadDataLegal( retVal ) )
					retVal = null;
			}
		}
		
		return retVal;
	}
	
	public bool HasGameInFileList( string gameTitle )
	{
		bool result = false;

		if( m_bLoadFileResult && ResultDic != null && ResultDic.Contains( gameTitle ) )
			result = true;
		
		return result;
	}

	void TestLoadFileList()
	{
		try
		{
			throw new FileNotFoundException("test");
		}
		catch( Exception )
		{
			string url = "file:///";
		}
	}

	void Start() 
	{
        MonoSingleton<SocialDecorateImageCenter>.Instance.StartAwark();
	}

	/// <summary>
	/// Settings are applied before UpdateFileList, so both downloads use the new URLs; empty
	/// appVersion or fileName fall back to the defaults through the property setters.
	/// </summary>
	public void Init( string appVersion, string filelistUrl_S3, string filelistUrl_TS, IsBundleExistDelegate fun, string fileName = "" )
	{
		APPVersion = appVersion;
		FileListFileName = fileName;
		m_sFileListUrl_S3 = filelistUrl_S3;
		m_sFileListUrl_TS = filelistUrl_TS;
		IsBundleExist = fun;

		UpdateFileList();
	}
}
