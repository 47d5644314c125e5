/*
 * Cross-fades paired background objects between main-game and free-game art when a host component
 * raises its background event. Awake looks up the four host component types on m_MainGameHostObj
 * and subscribes ReceivedFreeGameEffectEvent to the first one found, in a fixed order. OnDestroy
 * walks the same order, so it unsubscribes from that same host. The handler pairs m_MGTexture[i]
 * with m_FGTexture[i], so both arrays must be the same length, and each swap fades one object out
 * and its partner in with TweenAlpha.
 */
using UnityEngine;

public class FreeGameFeatures : MonoBehaviour {
	private MainGameHost m_MainGameHost;
	private MainGameHostVer2 m_MainGameHostVer2;
	private MainGameHostPlus m_MainGameHostPlus;
	private MainGameHostPlus_Grid m_MainGameHostPlus_Grid;
	public GameObject m_MainGameHostObj;

	public float BGFadeTime_MGToFG = 1;
	public float BGFadeTime_FGToMG = 1;
	/// <summary>
	/// Added to the fade time when switching back to main-game art; with the defaults this gives 1
	/// + 0.8 = 1.8 seconds.
	/// </summary>
	private float fWaitTimeGap = 0.8f;
	public GameObject[] m_MGTexture;
	public GameObject[] m_FGTexture;

	void Awake()
	{
		RegisterMainGameHost();

		// Only logs here; the handler checks the lengths again and skips the whole swap when they
		// differ.
		if (m_MGTexture.Length != m_FGTexture.Length) 
		{
			Debug.LogError( "The size of m_MGTexture != m_FGTexture" );
		}
	}

	void OnDestroy()
	{
		if (m_MainGameHost != null)
		{
			m_MainGameHost.FreeGameEffectCtrl -= ReceivedFreeGameEffectEvent;
		}
		else if (m_MainGameHostVer2 != null)
		{
			m_MainGameHostVer2.FreeGameEffectCtrl -= ReceivedFreeGameEffectEvent;
		}
		else if (m_MainGameHostPlus != null)
		{
			m_MainGameHostPlus.FreeGameEffectCtrl -= ReceivedFreeGameEffectEvent;
		}
		else if (m_MainGameHostPlus_Grid != null)
		{
			m_MainGameHostPlus_Grid.Event_ChangeBackground -= ReceivedFreeGameEffectEvent;
		}
		else
		{
			Debug.Log( "Nothing to destroy.", Debug.PrintLevel.all );
		}
	}

	public void ReceivedFreeGameEffectEvent(BGName m_BGName)
	{
		if (m_MGTexture.Length != m_FGTexture.Length) 
		{
			Debug.LogError( "The size of m_MGTexture != m_FGTexture" );
			return;
		}

		switch( m_BGName )
		{
		case BGName.BG_FG:
			{
				for (int i = 0; i < m_MGTexture.Length; i++) 
				{
					changeTexture (m_MGTexture [i], m_FGTexture [i]);
				}
				break;
			}
		case BGName.BG_MG:
			{
				// Only the three extended host types receive this delay, and it is built from
				// BGFadeTime_MGToFG, the same duration changeTexture uses for both fades.
				if (m_MainGameHostVer2 != null) {
					m_MainGameHostVer2.ChangeScenePicNeedSec = BGFadeTime_MGToFG + fWaitTimeGap;
				}
				if (m_MainGameHostPlus != null) {
					m_MainGameHostPlus.ChangeScenePicNeedSec = BGFadeTime_MGToFG + fWaitTimeGap;
				}
				if (m_MainGameHostPlus_Grid != null) {
					m_MainGameHostPlus_Grid.ChangeScenePicNeedSec = BGFadeTime_MGToFG + fWaitTimeGap;
				}
				for (int i = 0; i < m_MGTexture.Length; i++) 
				{
					changeTexture (m_FGTexture [i], m_MGTexture [i]);
				}
				break;
			}
		default :
			{
				Debug.LogWarning("Undefined name to change state in \"FreeGameFeatures.cs\"!!!" );
				break;
			}
		}
	}

	/// <summary>
	/// Fades first from opaque to clear and second from clear to opaque, both starting at once;
	/// both are left active, the faded one sitting at alpha 0.
	/// </summary>
	void changeTexture (GameObject first, GameObject second)
	{
		FadeInOutObj ( first, 1f, 0f, 0f, BGFadeTime_MGToFG );
		FadeInOutObj ( second, 0f, 1f, 0f, BGFadeTime_MGToFG );

		first.SetActive (true);
		second.SetActive (true);
	}

	void FadeInOutObj( GameObject pObj, float fFrom, float fTo, float fDelay, float fDuration )
	{
		// Reuses the object's TweenAlpha or adds one, then resets it so a repeated swap restarts
		// from fFrom before playing forward.
		TweenAlpha m_TweenAlpha = pObj.GetComponent<TweenAlpha>();
		if (m_TweenAlpha == null) 
		{
			m_TweenAlpha = pObj.AddComponent<TweenAlpha>();
		}
		m_TweenAlpha.from = fFrom;
		m_TweenAlpha.to = fTo;
		m_TweenAlpha.delay = fDelay;
		m_TweenAlpha.duration = fDuration;
		m_TweenAlpha.Reset();
		m_TweenAlpha.Play(true);
	}

	void RegisterMainGameHost()
	{
		m_MainGameHost = m_MainGameHostObj.GetComponent<MainGameHost>();
		m_MainGameHostVer2 = m_MainGameHostObj.GetComponent<MainGameHostVer2>();
		m_MainGameHostPlus = m_MainGameHostObj.GetComponent<MainGameHostPlus>();
		m_MainGameHostPlus_Grid = m_MainGameHostObj.GetComponent<MainGameHostPlus_Grid>();

		if (m_MainGameHost != null)
		{
			m_MainGameHost.FreeGameEffectCtrl += ReceivedFreeGameEffectEvent;
		}
		else if (m_MainGameHostVer2 != null)
		{
			m_MainGameHostVer2.FreeGameEffectCtrl += ReceivedFreeGameEffectEvent;
		}
		else if (m_MainGameHostPlus != null)
		{
			m_MainGameHostPlus.FreeGameEffectCtrl += ReceivedFreeGameEffectEvent;
		}
		else if (m_MainGameHostPlus_Grid != null)
		{
			// The grid host exposes its background event as Event_ChangeBackground rather than
			// FreeGameEffectCtrl.
			m_MainGameHostPlus_Grid.Event_ChangeBackground += ReceivedFreeGameEffectEvent;
		}
		else
		{
			Debug.LogWarning("Undefined MainGameHost Type!!!");
		}
	}

	public enum BGName
	{
		BG_MG = 0,
		BG_FG,
	}
}
