/*
 * Opens lobby popups (friend, gift, ranking, tool, mail and props) and closes them again. Each
 * popup is loaded from Resources or taken from an assigned prefab, parented under an attach node,
 * and slid by an NGUI position tween from a start point to an end point. Start fills the static
 * start, end and left-start positions and the appear time, and the static tween helpers read those
 * values. SetStartPos only survives Start when it is called first. The static m_SocialUIObj and
 * m_TweenInUIObj record what is open, so CloseSocialUI and IsSocialUIOpen work without an
 * instance. Most openers refuse to run while LobbyHostAgent reports something in front, and they
 * set that flag themselves.
 */
using UnityEngine;
using System.Collections;

public class SocialUIStarter : MonoBehaviour
{
	/// <summary>
	/// Distance in local units that the props panel slides upward from s_LeftStartPosition in
	/// TweenInExistPanelFromLeft.
	/// </summary>
	private const int _nPropsUIMove =178;
	/// <summary>
	/// Resources paths that startUIPrefab loads for each UI_KIND; OpenMailBox also uses the mail
	/// path as the new object's name.
	/// </summary>
	private const string DEFAULT_FRIEND_UI_PREFAB_NAME = "FriendUIBasic";
	private const string DEFAULT_GIFT_UI_PREFAB_NAME = "GiftUIBasic";
	private const string DEFAULT_RANKING_UI_PREFAB_NAME = "RankingUI_Ver2";
	private const string DEFAULT_TOOL_UI_PREFAB_NAME = "ToolPanel_NEW";
	private const string DEFAULT_MAIL_UI_PREFAB_NAME = "MailBox";

    /// <summary>
    /// Parent for every popup, except the tool panel when m_UnUniformAttachNode is assigned.
    /// </summary>
    public Transform m_AttachNode;
    public Transform m_UnUniformAttachNode; //Not control by Anchor
    /// <summary>
    /// Becomes the z of s_EndPosition in Start, so every default tween end sits at this depth.
    /// </summary>
    public float m_ZOffset;

	/// <summary>
	/// Names given to the opened popups; an empty string keeps the name Instantiate produced.
	/// </summary>
	public string m_FriendUIPanelName = "Panel 40 Friend Panel";
	public string m_GiftUIPanelName = "Panel 40 Gift Panel";
	public string m_RankingUIPanelName = "Panel 40 Ranking Panel";
	public string m_ToolUIPanelName = "Panel 40 Tool Panel";
	public string m_PropsUIPanelName = "Panel 40 Props Panel";

	public GameObject m_FriendUIPrefab;
	public GameObject m_GiftUIPrefab;
	public GameObject m_RankingUIPrefab;
	public GameObject m_ToolUIPrefab;
	/// <summary>
	/// StartPropsUI overwrites this field on each call. m_ToolUIPrefab is compared by reference in
	/// the TweenIn helpers to choose the attach node.
	/// </summary>
	public GameObject m_PropsUIPrefab;

	// for start UI from farther position.
	public Vector3 m_BeginPosition = Vector3.zero;	// by default UI is created at mid screen.
	/// <summary>
	/// Copied into s_AppearTime in Start and used as the duration of every tween in this class,
	/// including the static ones.
	/// </summary>
	public float m_AppearTime = 0.2f;
	/// <summary>
	/// Set by SetStartPos so that Start keeps the externally chosen start position instead of
	/// computing one.
	/// </summary>
	private bool m_bIsAlreadySetting=false;

	public  GameObject userInfoUI;

    /// <summary>
    /// Static, so they are shared by all instances; whichever instance ran Start last decides them.
    /// </summary>
    static Vector3 s_StartPosition; // by default both are at mid screen.
    static Vector3 s_EndPosition;
    static Vector3 s_LeftStartPosition;
	static float s_AppearTime = 0;

	/// <summary>
	/// Turns on the whole userInfoUI hierarchy, including inactive children; does nothing when it
	/// is unassigned.
	/// </summary>
	void ToShowUserInfoUI()
	{
		if (userInfoUI != null)
			userInfoUI.SetActiveRecursively(true);
	}	
	/// <summary>
	/// Only a call made before Start keeps its value, because the flag stops Start from recomputing
	/// the start. A call after Start changes the start of every later tween straight away.
	/// </summary>
	public void SetStartPos( Vector3 pos)
	{
		SocialUIStarter.s_StartPosition = pos;
		m_bIsAlreadySetting = true;
	}

	/// <summary>
	/// Start always overwrites s_EndPosition, so only calls made after Start take effect.
	/// </summary>
	public void SetEndPos( Vector3 pos)
	{
		SocialUIStarter.s_EndPosition = pos;
	}
	
	void Start()
	{
		
		
		// Example: m_ZOffset -5 and m_BeginPosition (0,800,0) give end (0,0,-5) and start
		// (0,800,-5).
		s_EndPosition = new Vector3( 0, 0, m_ZOffset );
		if( m_bIsAlreadySetting == false )
            s_StartPosition = m_BeginPosition + s_EndPosition;
       
		s_AppearTime = m_AppearTime;
		
		Debug.Log("m_ZOffset: " + m_ZOffset, Debug.PrintLevel.all);
		Debug.Log("s_EndPosition.x, y, z: " + s_EndPosition.x + ", " + s_EndPosition.y + ", " + s_EndPosition.z, Debug.PrintLevel.all);
		
        // Fixed offset from the end point; with m_ZOffset -5 the left start is (438,-260,-5).
        s_LeftStartPosition = new Vector3(438f,-260f,0f) + s_EndPosition;
        
		// Keeps the lucky wheel hidden until startLuckyWheel turns it on.
		if( m_luckyWheel != null)
			m_luckyWheel.gameObject.SetActive(false);
	}
	// for start UI from farther position.
	private enum UI_KIND
	{
        FRIEND = 0,
        GIFT,
        RANKING,
        TOOL,
		/// <summary>
		/// startUIPrefab has no explicit mail case; any kind that matches none of the earlier
		/// checks loads the mail prefab.
		/// </summary>
		MAIL
	}	
	
	/// <summary>
	/// EndY -999 acts as a sentinel meaning "use s_EndPosition". Any other value replaces the whole
	/// end with (0,EndY,0), which drops the m_ZOffset depth. For example, StartRankingUI passes 25,
	/// so the panel tweens to (0,25,0).
	/// </summary>
	GameObject startUIPrefab( UI_KIND kind, float EndY = -999 )  // y coord only.
    {
		Transform pLoadNode = null;
		if (kind == UI_KIND.TOOL && m_UnUniformAttachNode != null) {
			pLoadNode = m_UnUniformAttachNode;
		} else {
			pLoadNode = m_AttachNode;
		}
		// The panel is instantiated at the node's world position only for a moment; the
		// reparenting and localPosition assignment below replace it.
		Vector3 attachNode = pLoadNode.position; 
		
		GameObject uiPrefab;
		
        if( kind == UI_KIND.FRIEND )
        {
            uiPrefab = Resources.Load( DEFAULT_FRIEND_UI_PREFAB_NAME ) as GameObject;    
        }
        else if( kind == UI_KIND.GIFT )
        {
			uiPrefab = Resources.Load( DEFAULT_GIFT_UI_PREFAB_NAME ) as GameObject;    
		}
        else if( kind == UI_KIND.RANKING )
        {
            uiPrefab = Resources.Load( DEFAULT_RANKING_UI_PREFAB_NAME ) as GameObject;   
        }
        else if( kind == UI_KIND.TOOL )
        {
            uiPrefab = Resources.Load( DEFAULT_TOOL_UI_PREFAB_NAME ) as GameObject;
        }
        else
        {
            uiPrefab = Resources.Load(DEFAULT_MAIL_UI_PREFAB_NAME) as GameObject;
        }
        
        GameObject newUI = GameObject.Instantiate( uiPrefab, attachNode, Quaternion.identity ) as GameObject;
		newUI.transform.parent = pLoadNode;
		// Reparenting through transform.parent keeps world scale, so local scale is reset to one
		// to match the node's scale.
		newUI.transform.localScale = Vector3.one;
		newUI.transform.localPosition = s_StartPosition;
		Vector3 endPos = s_EndPosition;
		if (EndY != -999f)
			endPos = new Vector3(0f, EndY, 0f);
		// TweenPosition animates localPosition from s_StartPosition to endPos over s_AppearTime
		// with ease-out.
		TweenPosition tp = TweenPosition.Begin( newUI, s_AppearTime, endPos );
		tp.method = UITweener.Method.EaseOut;

		return newUI;
	}

    /// <summary>
    /// Works like startUIPrefab but takes a prefab directly; it returns null for a null prefab. The
    /// prefab root must carry a UIPanel. TweenInExistPanel does the tween and records the panel in
    /// m_TweenInUIObj.
    /// </summary>
    UIPanel startUIPrefabTweenIn(GameObject prefab)
    {
        if (prefab == null)return null;

        Transform pLoadNode = null;
        if (prefab == m_ToolUIPrefab && m_UnUniformAttachNode != null)
        {
            pLoadNode = m_UnUniformAttachNode;
        }
        else
        {
            pLoadNode = m_AttachNode;
        }
        Vector3 attachNode = pLoadNode.position;

        GameObject newUI = GameObject.Instantiate(prefab, attachNode, Quaternion.identity) as GameObject;
        newUI.transform.parent = pLoadNode;
        newUI.transform.localScale = Vector3.one;
        newUI.transform.localPosition = s_StartPosition;

		UIPanel p = newUI.GetComponent<UIPanel>();
		TweenInExistPanel(p, true);

		return p;
    }
    
    /// <summary>
    /// Opens a panel at s_LeftStartPosition and slides it up. The prefab must contain a child
    /// "FreeSPINS_01" with PropsListButton and UIComboButton. The panel is not recorded in the
    /// static references, so CloseSocialUI leaves it alone; ClosetUITweenLeft closes it.
    /// </summary>
    UIPanel startUIPrefabTweenFromLeft(GameObject prefab)
    {
        if (prefab == null)return null;
        
        Transform pLoadNode = null;
        if (prefab == this.m_ToolUIPrefab && m_UnUniformAttachNode != null)
        {
            pLoadNode = m_UnUniformAttachNode;
        }
        else
        {
            pLoadNode = m_AttachNode;
        }
        Vector3 attachNode = pLoadNode.position;
        
        GameObject newUI = GameObject.Instantiate(prefab, attachNode, Quaternion.identity) as GameObject;
        newUI.transform.parent = pLoadNode;
        newUI.transform.localScale = Vector3.one;
        newUI.transform.localPosition = s_LeftStartPosition;
        UIPanel p = newUI.GetComponent<UIPanel>();
        
        //to check free spin props
        p.transform.FindChild("FreeSPINS_01").GetComponent<PropsListButton>().AutoChangeShowSize(PlayerData.Instance.getPropsAmount( p.transform.FindChild("FreeSPINS_01").transform.GetComponent<PropsListButton>().m_PropsType) );
        // When the player holds zero or fewer of that prop, the combo button is disabled and the
        // child is passed to BaseFunc.SetGameObjectToColor with false.
        if( PlayerData.Instance.getPropsAmount(p.transform.FindChild("FreeSPINS_01").transform.GetComponent<PropsListButton>().m_PropsType ) <= 0 )
        {
            p.transform.FindChild("FreeSPINS_01").transform.GetComponent<UIComboButton>().isEnabled = false;
			BaseFunc.SetGameObjectToColor(newUI.transform.FindChild("FreeSPINS_01").gameObject, false);
			Debug.Log("newUI2.transform.FindChild(\"FreeSPINS_01\").transform.GetComponent<UIComboButton>().isEnabled = false;", Debug.PrintLevel.all);
        }
        
        Debug.Log("startUIPrefabTweenFromLeft", Debug.PrintLevel.all);
        TweenInExistPanelFromLeft(p, true);
        return p;
    }

	/// <summary>
	/// Clears m_SocialUIObj at once, so IsSocialUIOpen can report closed while the panel is still
	/// sliding. On finish, the tween sends dismissFunction to the panel itself.
	/// </summary>
	public static void TweenOutAndDismiss( GameObject upperMostPanel, string dismissFunction )
	{
		Debug.Log("TweenOutAndDismiss", Debug.PrintLevel.all);
		SocialUIStarter.m_SocialUIObj = null;
		Debug.Log("s_StartPosition.x, s_StartPosition.y: " + s_StartPosition.x +", " + s_StartPosition.y, Debug.PrintLevel.all);
		TweenPosition tp = TweenPosition.Begin( upperMostPanel, s_AppearTime, s_StartPosition );
		tp.method = UITweener.Method.EaseOut;
		tp.eventReceiver = upperMostPanel;
		tp.callWhenFinished = dismissFunction;
	}
	
	/// <summary>
	/// Shrinks the panel to 0.1 scale instead of moving it, then sends dismissFunction to the
	/// panel.
	/// </summary>
	public static void TweenScaleOutAndDismiss( GameObject upperMostPanel, string dismissFunction )
	{
		Debug.Log("TweenScaleOutAndDismiss", Debug.PrintLevel.all);
		SocialUIStarter.m_SocialUIObj = null;
		TweenScale ts = TweenScale.Begin( upperMostPanel, s_AppearTime, new Vector3( 0.1f, 0.1f, 0.1f ) );

		ts.method = UITweener.Method.EaseOut;
		ts.eventReceiver = upperMostPanel;
		ts.callWhenFinished = dismissFunction;
	}
	
	/// <summary>
	/// Unlike TweenOutAndDismiss, leaves m_SocialUIObj untouched and slides to the left start
	/// point.
	/// </summary>
	public static void TweenOutAndDismissToLeft( GameObject upperMostPanel, string dismissFunction )
	{
		Debug.Log("TweenOutAndDismiss", Debug.PrintLevel.all);
		Debug.Log("s_StartPosition.x, s_StartPosition.y: " + s_StartPosition.x +", " + s_StartPosition.y , Debug.PrintLevel.all);
		
		TweenPosition tp = TweenPosition.Begin( upperMostPanel, s_AppearTime, s_LeftStartPosition );

		tp.method = UITweener.Method.EaseOut;
		tp.eventReceiver = upperMostPanel;
		tp.callWhenFinished = dismissFunction;
	}

	/// <summary>
	/// Only x and y come from the static positions; the panel keeps its own z. Example: panel z -2
	/// and start (0,800,-5) tween from (0,800,-2) to (0,0,-2). setActiveAll activates all children;
	/// otherwise only the root is activated.
	/// </summary>
	public static void TweenInExistPanel(UIPanel panel, bool setActiveAll)
	{
		Debug.Log("TweenInExistPanel", Debug.PrintLevel.all);
		if (setActiveAll) panel.gameObject.SetActiveRecursively(true);
		else panel.gameObject.SetActive(true);
		
		float z = panel.transform.localPosition.z;
		Debug.Log("s_StartPosition.x, s_StartPosition.y: " + s_StartPosition.x +", " + s_StartPosition.y, Debug.PrintLevel.all);
		Debug.Log("s_EndPosition.x, s_EndPosition.y: " + s_EndPosition.x +", " + s_EndPosition.y, Debug.PrintLevel.all);

		Vector3 startPos = new Vector3(s_StartPosition.x, s_StartPosition.y, z);
		Vector3 endPos = new Vector3(s_EndPosition.x, s_EndPosition.y, z);

		panel.transform.localPosition = startPos;
		TweenPosition tp = TweenPosition.Begin( panel.gameObject, s_AppearTime,endPos );
		tp.method = UITweener.Method.EaseOut;
		// Clears a finish message left by an earlier TweenOutExistPanel, since Begin can reuse the
		// tween component already on this object.
		tp.callWhenFinished = string.Empty;
		// Recorded so that CloseSocialUI can tween this panel back out.
		m_TweenInUIObj = panel;
	}

	/// <summary>
	/// Activates the panel only when setActiveAll is true. Example: left start y -260 plus 178 ends
	/// at y -82.
	/// </summary>
	public static void TweenInExistPanelFromLeft(UIPanel panel, bool setActiveAll)
	{
		Debug.Log("TweenInExistPanel", Debug.PrintLevel.all);
		if (setActiveAll) panel.gameObject.SetActiveRecursively(true);
		
		float z = panel.transform.localPosition.z;
		Debug.Log("s_StartPosition.x, s_StartPosition.y: " + s_LeftStartPosition.x +", " + s_LeftStartPosition.y, Debug.PrintLevel.all);
		Debug.Log("s_EndPosition.x, s_EndPosition.y: " + s_EndPosition.x +", " + s_EndPosition.y, Debug.PrintLevel.all);
		Debug.Log("z: " + z, Debug.PrintLevel.all);
		
		Vector3 startPos = new Vector3(s_LeftStartPosition.x, s_LeftStartPosition.y, z);
		Vector3 endPos = new Vector3(s_LeftStartPosition.x, s_LeftStartPosition.y + _nPropsUIMove, z);
		
		panel.transform.localPosition = startPos;
		TweenPosition tp = TweenPosition.Begin( panel.gameObject, s_AppearTime,endPos );
		tp.method = UITweener.Method.EaseOut;
		tp.callWhenFinished = string.Empty;
	}

	/// <summary>
	/// Reverses TweenInExistPanel: snaps to the end point, then tweens to the start point and sends
	/// onOutMessage to the panel when finished.
	/// </summary>
	public static void TweenOutExistPanel(UIPanel panel, string onOutMessage)
	{
		Debug.Log("TweenOutExistPanel", Debug.PrintLevel.all);
		m_TweenInUIObj = null;
		float z = panel.transform.localPosition.z;
		Debug.Log("s_StartPosition.x, s_StartPosition.y: " + s_StartPosition.x +", " + s_StartPosition.y, Debug.PrintLevel.all);
		Debug.Log("s_EndPosition.x, s_EndPosition.y: " + s_EndPosition.x +", " + s_EndPosition.y, Debug.PrintLevel.all);

		Vector3 startPos = new Vector3(s_StartPosition.x, s_StartPosition.y, z);
		Vector3 endPos = new Vector3(s_EndPosition.x, s_EndPosition.y, z);

		// TweenBackToStartPosition.
		panel.transform.localPosition = endPos;
		TweenPosition tp = TweenPosition.Begin(panel.gameObject, s_AppearTime, startPos);
		tp.method = UITweener.Method.EaseOut;
		tp.eventReceiver = panel.gameObject;
		tp.callWhenFinished = onOutMessage;
	}

	/// <summary>
	/// Returns without opening when another popup is flagged in front. It sets the flag before
	/// instantiating; CloseSocialUI clears it.
	/// </summary>
	public void StartFriendUI()
	{
		Debug.Log("StartFriendUI", Debug.PrintLevel.all);

		if (LobbyHostAgent.Instance != null)
		{
			if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront()) return;
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
		}
		
		GameObject newUI = startUIPrefab(UI_KIND.FRIEND, -999f);

		if( m_FriendUIPanelName.Length > 0 )
			newUI.name = m_FriendUIPanelName;
		
		MainGameAudioManager.Instance.PlayOpenUISound();
		m_SocialUIObj = newUI;
	}

	public void StartGiftUI()
	{
		if (LobbyHostAgent.Instance != null)
		{
			if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront()) return;
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
		}
		
		GameObject newUI = startUIPrefab(UI_KIND.GIFT, -999f);

		if( m_GiftUIPanelName.Length > 0 )
			newUI.name = m_GiftUIPanelName;
		
		MainGameAudioManager.Instance.PlayOpenUISound();
		m_SocialUIObj = newUI;
	}

	public void StartRankingUI()
	{
		if (LobbyHostAgent.Instance != null)
		{
			if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront()) return;
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
		}

		// 25 replaces the default end, so the ranking panel stops at (0,25,0).
		GameObject newUI = startUIPrefab(UI_KIND.RANKING, 25f);

		if( m_RankingUIPanelName.Length > 0 )
			newUI.name = m_RankingUIPanelName;
		
		m_SocialUIObj = newUI;
		if( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayOpenUISound();
	}

	public void StartToolUI()
	{
		Debug.Log("StartToolUI", Debug.PrintLevel.all);
		if (LobbyHostAgent.Instance != null)
		{
			if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront()) return;
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
		}

		// The tool panel is also guarded by GameManager's bOpenTool, which is set here.
		if (GameManager.Instance.bOpenTool) return;
		GameManager.Instance.bOpenTool = true;

		GameObject newUI = startUIPrefab(UI_KIND.TOOL, -999f);
		// Moves the whole new hierarchy onto this object's layer.
		NGUITools.SetLayer(newUI, this.gameObject.layer);

		if( m_ToolUIPanelName.Length > 0 )
			newUI.name = m_ToolUIPanelName;
		
		m_SocialUIObj = newUI;
		if( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayOpenUISound();
	}
	
	public LuckyWheelMain m_luckyWheel;
	/// <summary>
	/// Reuses the pre-assigned wheel instead of instantiating one. It is not recorded in
	/// m_SocialUIObj, so CloseSocialUI does not close it.
	/// </summary>
	public void startLuckyWheel()
	{
		if (LobbyHostAgent.Instance != null)
		{
			if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront()) return;
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
		}
		   
		m_luckyWheel.gameObject.SetActive(true);
		m_luckyWheel.initWait();


		if (LobbyHost.Instance) 
            LobbyHost.Instance.ShowLoadingCircle(true,70f);
		
		// In test mode the same enter request is sent after a one-second coroutine delay instead
		// of immediately.
		if (LuckyWheelManager.Instance.isTest == true)
		{
			StartCoroutine(delayEnterLuckyWheel());
		}else
		{
			LuckyWheelManager.Instance.sendEnterLuckyWheel("SpinRich");
		}
		if( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayOpenUISound();
	}

	IEnumerator delayEnterLuckyWheel()
	{
		yield return new WaitForSeconds(1f);
		LuckyWheelManager.Instance.sendEnterLuckyWheel("SpinRich");
	}
	/// <summary>
	/// Skips the front-flag check and reloads "Box_WINDOW" on each call. It returns the panel so
	/// the caller can later pass it to ClosetUITweenLeft.
	/// </summary>
	public UIPanel StartPropsUI()
	{
		m_PropsUIPrefab = Resources.Load("Box_WINDOW") as GameObject;
		
		UIPanel answer = startUIPrefabTweenFromLeft(m_PropsUIPrefab);
		if( m_PropsUIPanelName.Length > 0 )
			answer.name = m_PropsUIPanelName;
		MainGameAudioManager.Instance.PlayOpenUISound();
		return answer;
	}	
	
	/// <summary>
	/// Slides the props panel back to the left start point and sends "destroyMe" to it when the
	/// tween finishes.
	/// </summary>
	public void ClosetUITweenLeft( UIPanel pPropsPanel )
	{
		TweenOutAndDismissToLeft(pPropsPanel.gameObject, "destroyMe");
	}
	
	public void OpenMailBox()
	{
		Debug.Log("OpenMailBox", Debug.PrintLevel.all);
		
		if (LobbyHostAgent.Instance != null)
		{
			if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront()) return;
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
		}

		GameObject newUI = startUIPrefab(UI_KIND.MAIL, -999f);
		NGUITools.SetLayer(newUI, this.gameObject.layer);
		newUI.name = DEFAULT_MAIL_UI_PREFAB_NAME;
		m_SocialUIObj = newUI;

		if( MainGameAudioManager.Instance != null )
			MainGameAudioManager.Instance.PlayOpenUISound();
	}
	
	/// <summary>
	/// Closes both tracked popups with their matching tweens. It clears the front flag even when
	/// nothing was open.
	/// </summary>
	public static void CloseSocialUI()
	{
		if (m_SocialUIObj != null)
		{
			TweenOutAndDismiss(m_SocialUIObj, "destroyMe");
		}
		if (m_TweenInUIObj != null)
		{
			TweenOutExistPanel(m_TweenInUIObj, "OnOutScreen");
		}
		if( LobbyHostAgent.Instance != null)
		    LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
    }

    /// <summary>
    /// Reports open while either static reference is set. Both are cleared at the start of closing,
    /// not at its end.
    /// </summary>
    public static bool IsSocialUIOpen()
    {
        bool bIsOpen = false;

        if (m_SocialUIObj != null || m_TweenInUIObj != null)
        {
            bIsOpen = true;
        }
        else
        {
            bIsOpen = false;
        }

        return bIsOpen;
    }

	/// <summary>
	/// Set by the openers and by TweenInExistPanel; cleared by TweenOutAndDismiss,
	/// TweenScaleOutAndDismiss and TweenOutExistPanel.
	/// </summary>
	public static GameObject m_SocialUIObj = null;
	public static UIPanel m_TweenInUIObj = null;
}
