/*
 * Shows and hides a help panel with a slide tween. The first switch instantiates MainHelpPrefabs
 * under Attach_Node, puts it 1000 units above s_EndPosition and slides it down in 0.2 s. The next
 * switch slides it back up and flags it, and Update destroys it one frame after it reaches the
 * start position. The static Instance is set in Awake and cleared on destroy or after the panel is
 * removed.
 */
using UnityEngine;

public class GameHelp : MonoBehaviour {

	public const string GamePFBName = "Panel GameHelp";

	public static GameHelp Instance;
	private bool bSwitch = false;
	private bool bReadyDestory = false;
	private bool bNeedDestroy = false;
	
	public Transform Attach_Node;
	public GameObject  MainHelpPrefabs = null;
	public GameObject  GameHelpPrefabs = null;
	public GameObject  NewGameHelp;
	public Vector3 m_BeginPosition = Vector3.zero;
	static private Vector3 s_StartPosition;
	static Vector3 s_EndPosition;
	static float s_AppearTime = 0.2f;
	TweenPosition twp;

	public static GameHelp GetInstance()
	{
		return Instance;
	}
	void OnDestroy()
	{
		Debug.Log("GameHelp OnDestroy",Debug.PrintLevel.all);
		Instance = null;
		Debug.Log("GameHelp OnDestroy end",Debug.PrintLevel.all);
	}
	void Awake () 
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		bSwitch = false;
		s_EndPosition = new Vector3(0,0,0);
		s_StartPosition = m_BeginPosition+s_EndPosition;
	}

	void GameHelpShowSwitch()
	{
		// While a close slide is pending, further switches are ignored. Every accepted switch,
		// whether it opens or closes the panel, also asks the main game host to close its props
		// window.
		if(bReadyDestory == true){return;}
		bReadyDestory = false;
		if(bSwitch == false)
		{
			StartGameHelp();
			MainGameAudioManager.Instance.PlayPayTableClickSound();
		}else
		{
			endUIPrefab();
		}
		if(MainGameAgent.Instance != null)
		{
			if(MainGameAgent.Instance.getMainGameHostInstance() != null)
			{
				MainGameAgent.Instance.getMainGameHostInstance().closePropsWindow();
			}else
			{
				Debug.LogError("MainGameAgent.Instance.getMainGameHostInstance() == null");
			}
		}else
		{
			Debug.LogError("MainGameAgent.Instance == null");
		}
	}
	
	void StartGameHelp()
	{
		if(Instance == null){Instance = this;}
		startUIPrefab(MainHelpPrefabs);
	}
	
	void Update () 
	{
		if(bNeedDestroy == true)
		{
			bSwitch = false;
			bReadyDestory = false;
			bNeedDestroy = false;
			if(NewGameHelp != null)
			{
				Debug.Log ("NewGameHelp Destroy",Debug.PrintLevel.all);
				Destroy(NewGameHelp);
				Debug.Log ("NewGameHelp Destroy end",Debug.PrintLevel.all);
			}
			Instance = null;
		}
		// Vector3 == compares approximately, so the tween's final position counts as arrival.
		// Destruction then waits one more frame through bNeedDestroy, which also clears bSwitch so
		// that the next switch reopens the panel.
		if ( (bReadyDestory == true) && (NewGameHelp.transform.localPosition == s_StartPosition) )
		{
			bNeedDestroy = true;
		}
	}
	
	void startUIPrefab(GameObject prefab)
	{
		if(prefab == null){return ;}
		// This guard keeps a second panel from being instantiated while one is already open.
		if(bSwitch == true){return ;}
		Vector3 attachPoint = Attach_Node.position;

		NewGameHelp = Instantiate(prefab, attachPoint, Quaternion.identity) as GameObject;
		NewGameHelp.transform.parent = Attach_Node;
		NewGameHelp.transform.localScale = Vector3.one;
		//Next:Move to screen
		NewGameHelp.transform.localPosition = s_StartPosition;
		// With s_EndPosition at (0,0,0) this gives (0,1000,0), the point that endUIPrefab later
		// slides back to.
		s_StartPosition = new Vector3(s_EndPosition.x,s_EndPosition.y+1000,s_EndPosition.z);
		NewGameHelp.transform.localPosition = s_StartPosition;
		twp = TweenPosition.Begin(NewGameHelp, s_AppearTime, s_EndPosition);
		twp.method = UITweener.Method.EaseOut;
		bSwitch = true;
		NewGameHelp.name = GamePFBName;
	}
	
	public void endUIPrefab()
	{
		twp = TweenPosition.Begin(NewGameHelp, s_AppearTime, s_StartPosition);
		twp.method = UITweener.Method.EaseOut;
		bReadyDestory = true;
	}
	
}
