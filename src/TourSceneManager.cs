/*
 * Builds and drives the tournament layout of a game scene. In tournament mode, Awake publishes the
 * instance, rebuilds the lower area from prefabs and subscribes to win and credit events. The
 * first Update then finishes the setup that has to follow Start. Win events push the win to the
 * TourWin popup and the tournament score to the LowerPartController, then request live data
 * through TourTimeCtrl; credit events only refresh the credit. Outside tournament mode Instance
 * stays null, and nothing is built or subscribed.
 */
using UnityEngine;
using System;

public class TourSceneManager : MonoBehaviour
{
	/// <summary>
	/// Subscribers are invoked by TurnOffShowObj before the win popup is hidden.
	/// </summary>
	public delegate void TurnOffWhenSpinDelegate ();

	private static TourSceneManager m_Instance;
	public	static	TourSceneManager	Instance	{	get{	return	m_Instance;	}		}

	[HideInInspector]
	public	GameObject				m_NewLowerPart;
	public	GameObject				m_OriLowerPartDynamic;
	public	GameObject				m_OriLowerPartStatic;
	public	GameObject				m_GameRoot;
	public	GameObject[] 			m_TurnOffObjList;
	public	Transform				m_LowerParentTransform;
	public	Transform				m_GameTempleTransform;
	public	string					m_sNewLowerPrefabName;
	public	string					m_sRankingPrefabName;

	/// <summary>
	/// Set in Start and consumed by the first Update, so the deferred setup runs once.
	/// </summary>
	private bool					m_bIsNeedBundle;
	
	//	目前只有下層
	[HideInInspector]
	public LowerPartController	   m_LowerPartController;
	[HideInInspector]
	public	GameObject				m_RankingPart;

	private	PlayerData				m_PlayerData;
	private	TourGameFinishedWin		m_gameFinishedWin;
	private	Timer					m_ShowWinTimer = new Timer();

	public	GameObject				TourTotalWinObj;
	public	NumberAnimation			TourTotalWinNumAni;
	public TurnOffWhenSpinDelegate	TurnOffWhenSpinEvent;

	/// <summary>
	/// Resources path of the background that is added only on long screens.
	/// </summary>
	private	string	m_strFixBgPrefab = "Tour_Fix_Background";

	// Use this for initialization
	void Awake()
	{
		if (GameData.Instance.IsTournament)
		{
			m_Instance = this;

			BundleTournametScene();

			m_PlayerData = PlayerData.Instance;

			// Static events keep their handlers after this object is gone, which is why OnDestroy
			// removes them; removing handlers that were never added, as outside tournament mode,
			// does nothing.
			AwardDisplayControl.UpdateWinNumberEvent += UpdateScoreNumbers;
			BarManager.UpdateMoneyNumberEventHandler += UpdateCreditNumbers;
		}
		else
		{
			m_Instance = null;
		}
	}

	private void Start()
	{
		if (GameData.Instance.IsTournament)
		{
			m_bIsNeedBundle = true;
		}
		else
		{
			m_bIsNeedBundle = false;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_bIsNeedBundle)
		{
			// Cleared before the work, so an exception below cannot make the setup repeat every
			// frame.
			m_bIsNeedBundle = false;

			SetupWinObject();
			TourGameManager.Instance.GameReset();

			// Relies on m_LowerPartController, which exists only after Awake has built the lower
			// part.
			OpenResultBtn(GameData.Instance.m_bIsTourGameCanGiveUp);
		}
	}

	void OnEnable()
	{

	}

	void OnDestroy()
	{
		AwardDisplayControl.UpdateWinNumberEvent -= UpdateScoreNumbers;
		BarManager.UpdateMoneyNumberEventHandler -= UpdateCreditNumbers;

		m_Instance = null;
	}

	/// <summary>
	/// Places the game root on the template transform, replaces the original lower parts with the
	/// tournament prefab, then adds the ranking prefab with an offset that depends on screen shape.
	/// Both prefab names come from inspector fields, and both prefabs must exist under Resources.
	/// </summary>
	private void BundleTournametScene()
	{
		Transform uniPanelTrans = GetUniAncor();

		// Copies position and scale component by component, so the root lands exactly on the
		// template.
		m_GameRoot.transform.localPosition = new Vector3(m_GameTempleTransform.localPosition.x, m_GameTempleTransform.localPosition.y, m_GameTempleTransform.localPosition.z);
		m_GameRoot.transform.localScale = new Vector3(m_GameTempleTransform.localScale.x, m_GameTempleTransform.localScale.y, m_GameTempleTransform.localScale.z);

		m_NewLowerPart = GameObject.Instantiate(Resources.Load(m_sNewLowerPrefabName)) as GameObject;
		{
			// Saved before reparenting because assigning transform.parent keeps the world pose and
			// so rewrites the local scale and position. Restoring them keeps the prefab's own
			// local layout under the new parent.
			Vector3		node_vScale = m_NewLowerPart.transform.localScale;
			Vector3		node_vPos = m_NewLowerPart.transform.localPosition;
			m_NewLowerPart.transform.parent = m_LowerParentTransform;
			m_NewLowerPart.transform.localScale = node_vScale;
			m_NewLowerPart.transform.localPosition = node_vPos;
			m_LowerPartController = m_NewLowerPart.GetComponent<LowerPartController>();
		}

		// Unity's implicit bool check skips objects that are unassigned or destroyed.
		if (m_OriLowerPartDynamic)
		{
			m_OriLowerPartDynamic.SetActive(false);
		}

		if (m_OriLowerPartStatic)
		{
			m_OriLowerPartStatic.SetActive(false);
		}

		m_RankingPart = GameObject.Instantiate(Resources.Load(m_sRankingPrefabName)) as GameObject;
		{
			Vector3		node_vScale = m_RankingPart.transform.localScale;
			Vector3		node_vPos = m_RankingPart.transform.localPosition;
			// When a UniPanel anchor exists the ranking goes under it; otherwise it shares the
			// lower parent.
			if (uniPanelTrans != null)
			{
				m_RankingPart.transform.parent = uniPanelTrans;
			}
			else
			{
				m_RankingPart.transform.parent = m_LowerParentTransform;
			}
			m_RankingPart.transform.localScale = node_vScale;
			
			// Long screens shift the ranking 40 units left, fix z at 1 and add the fixed
			// background, and they leave the turn-off list active. Example: a prefab at (100, 50,
			// 0) ends at (60, 50, 1).
			if (BaseFunc.IsLongScreen)
			{
				m_RankingPart.transform.localPosition = new Vector3(node_vPos.x - 40, node_vPos.y, 1);

				AddFixBg();
			}
			else
			{
					// Pad screens add 5 to x and 26 to y, so (100, 50, 0) becomes (105, 76, 1);
					// other screens keep x and y. Only these non-long screens deactivate
					// m_TurnOffObjList, skipping null entries.
					if (BaseFunc.IsPadScale)
				{
					m_RankingPart.transform.localPosition = new Vector3(node_vPos.x + 5, node_vPos.y + 26, 1);
				}
				else
				{
					m_RankingPart.transform.localPosition = new Vector3(node_vPos.x, node_vPos.y, 1);
				}
			
				if (m_TurnOffObjList!=null && m_TurnOffObjList.Length>0)
				{
					for(int count = 0; count < m_TurnOffObjList.Length; ++count)
					{
						if (m_TurnOffObjList[count] != null)
						{
							m_TurnOffObjList[count].SetActive(false);
						}
					}
				}
			}
		}
		
	}

	/**
	 * <pre>
	 * 	查看場景內有沒有UniPanel
	 * 	有:表示有使用新的Mutil Scene, 會回傳Uni的Transform(回傳null的話使用舊方式)  
	 * </pre>
	 */ 
	public Transform GetUniAncor()
	{
		// When the tag is missing it falls back to a UIPanel under this object's
		// UniformScreenControl; it returns null if no such component is found.
		GameObject uniPanel = GameObject.FindGameObjectWithTag("UniPanel");
		Transform  uniPanelTrans = null;
		
		if (uniPanel != null)
		{
			uniPanelTrans = uniPanel.GetComponentInChildren<UIPanel>().transform;
		}
		else
		{
			Debug.LogError("tag UniPanel not set");
			UniformScreenControl uniCtrl = this.gameObject.GetComponentInChildren<UniformScreenControl>();
			UIPanel uniUIPanel = (uniCtrl != null) ? uniCtrl.GetComponentInChildren<UIPanel>() : null;
			uniPanel = (uniUIPanel != null) ? uniUIPanel.gameObject : null;
			
			if (uniPanel != null)
			{
				uniPanelTrans = uniPanel.transform;
			}
		}
		
		return uniPanelTrans;
	}

	/// <summary>
	/// Adds the line-win window under the main game host's message panel. Its x comes from the game
	/// template, while y and z stay as in the prefab. If the LineWinWindow prefab is missing,
	/// nothing is added.
	/// </summary>
	private void SetupWinObject()
	{
		UnityEngine.Object targetObj = Resources.Load("LineWinWindow");

		if (targetObj == null)
		{
			return;
		}

		GameObject node_gObjWin = GameObject.Instantiate(targetObj) as GameObject;
		{
			Vector3		node_vScale = node_gObjWin.transform.localScale;
			Vector3		node_vPos = node_gObjWin.transform.localPosition;		
			node_gObjWin.transform.parent = MainGameAgent.Instance.getMainGameHostInstance().getMsgShowPanel().transform;
			node_gObjWin.transform.localScale = node_vScale;
			node_gObjWin.transform.localPosition = new Vector3(m_GameTempleTransform.localPosition.x, node_vPos.y, node_vPos.z);
		}	
	}

	/// <summary>
	/// Called only for long screens; the background is placed at local z -1, while the ranking was
	/// placed at z 1.
	/// </summary>
	private void AddFixBg()
	{
		GameObject node_gObj = GameObject.Instantiate(Resources.Load(m_strFixBgPrefab)) as GameObject;
		{
			Vector3		node_vScale = node_gObj.transform.localScale;
			Vector3		node_vPos = node_gObj.transform.localPosition;		
			node_gObj.transform.parent = m_LowerParentTransform;
			node_gObj.transform.localScale = node_vScale;
			node_gObj.transform.localPosition = new Vector3(node_vPos.x, node_vPos.y, -1);
		}	
	}

	/// <summary>
	/// Without the lower controller or with a null argument, this logs and returns before anything
	/// is shown. The argument must be an UpdateWinNumberEventArgs. It shows the win, then shows
	/// PlayerData's accumulated tournament score rather than the win itself. Last, it requests
	/// fresh live data, so every handled win event sends one network request.
	/// </summary>
	public void UpdateScoreNumbers(object sender, System.EventArgs e)
	{
		if (m_LowerPartController == null)
		{
			Debug.LogError ("UpdateScoreNumbers m_LowerPartController == null");
			return;
		}

		if (e == null)
		{
			Debug.LogError("UpdateScoreNumbers EventArgs == null");
			return;
		}

		AwardDisplayControl.UpdateWinNumberEventArgs	OBJ			= e as AwardDisplayControl.UpdateWinNumberEventArgs;
		
		SetWinNumber(OBJ.m_dWin);

		m_LowerPartController.UpdateScore(m_PlayerData.m_dTournamentScore, OBJ.m_bUseAnimation);
		TourTimeCtrl.Instance.GetLiveDataByNet();
	}

	/// <summary>
	/// Has the same guards as UpdateScoreNumbers. It shows PlayerData's tournament credit, and the
	/// event supplies only the animation flag.
	/// </summary>
	public void UpdateCreditNumbers(object sender, System.EventArgs e)
	{
		if(m_LowerPartController == null)
		{
			Debug.LogError ("UpdateScoreNumbers m_LowerPartController == null");
			return;
		}
		
		if (e == null)
		{
			Debug.LogError("UpdateCreditNumbers EventArgs == null");
			return;
		}

		BarManager.UpdateMoneyNumberEventArgs	OBJ		= e as BarManager.UpdateMoneyNumberEventArgs;
		
		m_LowerPartController.UpdateCredit(m_PlayerData.m_dTournamentCredit, OBJ.m_bUseAnimation);
	}

	#region Btn Send Message
	public void	BackToTourLobby()
	{
		GameManager.Instance.LoadPassSceneToTournament();
	}

	public	void	OpenNewGame()
	{

	}
	
	/// <summary>
	/// Creates the TourSubWin object on the first call only; scaleValue and positionValue apply
	/// then and are ignored later, when the call only toggles activity. x always comes from the
	/// game template, and only y and z come from positionValue.
	/// </summary>
	public	void	OpenTourSubWinObjWithParam(bool bEnable, Vector3 scaleValue, Vector3 positionValue)
	{
		if (TourTotalWinObj != null)
		{
			TourTotalWinObj.SetActive(bEnable);
		}
		else
		{
			TourTotalWinObj = GameObject.Instantiate(Resources.Load("TourSubWin")) as GameObject;
			Vector3		node_vScale = scaleValue;
			Vector3		node_vPos = positionValue;		
			TourTotalWinObj.transform.parent = m_LowerParentTransform;
			TourTotalWinObj.transform.localScale = node_vScale;
			TourTotalWinObj.transform.localPosition = new Vector3(m_GameTempleTransform.localPosition.x, node_vPos.y, node_vPos.z);
			TourTotalWinNumAni = TourTotalWinObj.GetComponentInChildren<NumberAnimation>();
			TourTotalWinObj.SetActive(bEnable);
		}
	}

	/// <summary>
	/// Uses the same lazy creation but keeps the prefab's own scale, y and z in place of caller
	/// values.
	/// </summary>
	public void OpenTourSubWinObj(bool bEnable)
	{
		if (TourTotalWinObj != null)
		{
			TourTotalWinObj.SetActive(bEnable);
		}
		else
		{
			TourTotalWinObj = GameObject.Instantiate(Resources.Load("TourSubWin")) as GameObject;
			Vector3		node_vScale = TourTotalWinObj.transform.localScale;
			Vector3		node_vPos = TourTotalWinObj.transform.localPosition;		
			TourTotalWinObj.transform.parent = m_LowerParentTransform;
			TourTotalWinObj.transform.localScale = node_vScale;
			TourTotalWinObj.transform.localPosition = new Vector3(m_GameTempleTransform.localPosition.x, node_vPos.y, node_vPos.z);
			TourTotalWinNumAni = TourTotalWinObj.GetComponentInChildren<NumberAnimation>();			
			TourTotalWinObj.SetActive(bEnable);
		}
	}

	/// <summary>
	/// Does nothing until one of the Open methods has created the sub-win object and found its
	/// NumberAnimation.
	/// </summary>
	public void SetTourSubWinScore(double dScore)
	{
		if(TourTotalWinNumAni != null)
		{
			TourTotalWinNumAni.SetTargetNumberAnimation(dScore, true);
		}
	}
	
	public	void	SetTourSubWinScoreToZero()
	{
		if (TourTotalWinNumAni != null)
		{
			TourTotalWinNumAni.SetNumberNow(0);
		}
	}

	public void SetWinNumber(double dWin)
	{
		if(SingletonMonoBehaviour<TourWin>.Singleton != null)
		{
			SingletonMonoBehaviour<TourWin>.Singleton.ShowNumber(dWin);
		}
	}

	public void TurnOffWinObj()
	{
		if(SingletonMonoBehaviour<TourWin>.Singleton != null)
		{
			SingletonMonoBehaviour<TourWin>.Singleton.TurnOffWinObj();
		}
	}

	/// <summary>
	/// Runs the spin-time subscribers first, then hides and zeroes the TourWin popup.
	/// </summary>
	public void TurnOffShowObj()
	{
		if (TurnOffWhenSpinEvent != null)
		{
			TurnOffWhenSpinEvent ();
		}
		TurnOffWinObj ();
	}

	public	void	ResetWinTimer()
	{
		m_ShowWinTimer.Reset();
	}
	
	public bool		ShowWinTimerIsAbove(float fTime, bool reset)
	{
		return m_ShowWinTimer.IsAbove(fTime, reset);
	}
	
	/// <summary>
	/// Opening also registers TourGameManager's object, with the ClickImmediatelyResult message, as
	/// the button's target. Nothing happens if the lower part has no LowerPartController.
	/// </summary>
	private	void	OpenResultBtn(bool bOpen)
	{
		if(m_LowerPartController != null)
		{
			if (bOpen)
			{
				m_LowerPartController.OpenResultBtn();
				m_LowerPartController.AddResultBtnSendTarge(TourGameManager.Instance.gameObject, "ClickImmediatelyResult");
			}
			else
			{
				m_LowerPartController.CloseResultBtn();
			}
		}
	}

	#endregion
}
