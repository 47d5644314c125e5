/*
 * Drives the visual switch between main game and fever mode: the background panels, the car
 * transit display, the lamp animation and a 5 by 5 overlay of fever lock frames and shiny objects.
 * SetWheelData fills a 25-slot per-cell buffer in wheel-major order, and most sprite, frame and
 * symbol methods read cell wheel*5+row from it, acting mainly on rows 1 to 3. A swap that replaces
 * one panel with another activates the new one at once and deactivates the old one in a coroutine
 * one frame later. The car animation reaches CarAnimCallBackToFadeInFeverBG through
 * G31_FeverTransitCallBack.
 */
using UnityEngine;
using System.Collections;

public class G31_FeverTransitCtrl : MonoBehaviour {

	public MainGameHostVer2 m_MainGameHostVer2;
	public G31_FeverTopBarTween m_FeverTopBarTween;
	public GameObject m_LampNormalObj;
	public GameObject m_Panel00BackgroundObj;
	public GameObject m_Panel00Background_FeverObj;
	public GameObject m_Panel01WheelObj;
	public GameObject m_CarTransitDisplayObj;
	public GameObject m_FeverOriginBackgroundObj;
	public GameObject m_FeverChangeBackgroundObj;
	public GameObject m_FeverFrameRootObj;

	public GameObject[] m_MGWheelObj;

	/// <summary>
	/// Indexed by wheel; the sprite change methods read entries 0 to 4 and take a WheelNew from
	/// each.
	/// </summary>
	public GameObject[] m_OriginFrameSpriteChangeObj;
	public GameObject[] m_FeverFrameSpriteChangeObj;
	/// <summary>
	/// Indexed by cell as wheel*5+row, so the frame methods read 25 entries from this array and
	/// from the shiny array.
	/// </summary>
	public GameObject[] m_FeverLockFrameObj;
	public GameObject[] m_FeverLockShinyObj;

	/// <summary>
	/// Delay in seconds that WaitToHideFeverFrame waits before it deactivates the fever frame root.
	/// </summary>
	public float m_fWaitToHideFeverFrame;

	private int[] m_WheelAry ;
	private int[] m_WheelWithFeverFrameIDAry ;
	/// <summary>
	/// 5 wheels by 5 rows; this is the size of both per-cell buffers allocated in Start.
	/// </summary>
	private int m_iBufferCount = 25 ;

	// Use this for initialization
	void Start () {
	
		if(m_Panel00BackgroundObj != null)
		{
			m_Panel00BackgroundObj.SetActive(true);
		}

		if(m_Panel00Background_FeverObj != null)
		{
			m_Panel00Background_FeverObj.SetActive(false);
		}

		if(m_LampNormalObj != null)
		{
			m_LampNormalObj.SetActive(true);
		}
		
		if(m_Panel01WheelObj != null)
		{
			m_Panel01WheelObj.SetActive(true);
		}
		
		if(m_CarTransitDisplayObj != null)
		{
			m_CarTransitDisplayObj.SetActive(false);
		}
		
		if(m_FeverOriginBackgroundObj != null)
		{
			m_FeverOriginBackgroundObj.SetActive(false);
		}
		
		if(m_FeverChangeBackgroundObj != null)
		{
			m_FeverChangeBackgroundObj.SetActive(false);
		}

		if(m_FeverFrameRootObj != null)
		{
			m_FeverFrameRootObj.SetActive(false);
		}

		// The buffers are allocated only here, so SetWheelData and every method that reads them
		// must run after Start.
		m_WheelAry = new int[m_iBufferCount] ;
		m_WheelWithFeverFrameIDAry = new int[m_iBufferCount] ;

		ResetAllFeverFrameObj() ;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ResetAllFeverFrameObj()
	{
		for(int i = 0 ; i< m_FeverLockFrameObj.Length ; i++)
		{
			if(m_FeverLockFrameObj[i] != null)
			{
				m_FeverLockFrameObj[i].SetActive(false);
			}
		}
		
		for(int j = 0 ; j< m_FeverLockShinyObj.Length ; j++)
		{
			if(m_FeverLockShinyObj[j] != null)
			{
				m_FeverLockShinyObj[j].SetActive(false);
			}
		}
	}

	public void BackgroundOriginFadeOut()
	{
		if(m_FeverOriginBackgroundObj != null)
		{
			m_FeverOriginBackgroundObj.SetActive(true) ;
			
			ChangeOriginSprite();
		}

		// The panel and wheels are turned off one frame later, so the transit background is
		// already active for a frame before the main background goes away.
		StartCoroutine(WaitToBackgroundOriginFadeOut());
	}
	
	IEnumerator WaitToBackgroundOriginFadeOut()
	{
		yield return null;
		
		if(m_Panel00BackgroundObj != null)
		{
			m_Panel00BackgroundObj.SetActive(false);
		}
		
		if(m_Panel01WheelObj != null)
		{
			m_Panel01WheelObj.SetActive(false);
		}
	}

	public void CarAnimCallBackToFadeOutOriginBG()
	{
		Debug.Log("-------------- Animation call back event ---------------", Debug.PrintLevel.all);
	}
	
	/// <summary>
	/// Called from the car animation through G31_FeverTransitCallBack.ChangeCallBack; it shows the
	/// fever background with its cells filled from the stored buffer.
	/// </summary>
	public void CarAnimCallBackToFadeInFeverBG()
	{
		if(m_FeverChangeBackgroundObj != null)
		{
			m_FeverChangeBackgroundObj.SetActive(true) ;
			
			ChangeFeverSprite();
		}
	}
	
	void ResetOriginFadeOutAndPlay()
	{
		Animation anim = m_FeverOriginBackgroundObj.GetComponent<Animation>() ;
		anim.Rewind() ;
		
		anim.enabled = true;
		anim.Play();
	}
	
	void ResetFeverFadeInAndPlay()
	{
		Animation anim = m_FeverChangeBackgroundObj.GetComponent<Animation>() ;
		anim.Rewind() ;
		
		anim.enabled = true;
		anim.Play();
	}

	public void OpenCarAnim()
	{
		if(m_LampNormalObj != null)
		{
			m_LampNormalObj.GetComponent<G31_LampAnim>().ChangeLampAnimToIdleAndNext("fever") ;
		}
		
		if(m_CarTransitDisplayObj != null)
		{
			m_CarTransitDisplayObj.SetActive(true) ;
		}
	}

	/// <summary>
	/// Restores the main background, the lamp clip and the wheels at once, then one frame later
	/// hides the car display, both transit backgrounds and the fever background, putting these
	/// objects back into the states Start gave them.
	/// </summary>
	public void CloseFeverCarWhenFeverEnd()
	{
		if(m_Panel00BackgroundObj != null)
		{
			m_Panel00BackgroundObj.SetActive(true) ;
		}
		
		if(m_LampNormalObj != null)
		{
			m_LampNormalObj.GetComponent<G31_LampAnim>().ChangeLampAnimToIdleAndNext("MainGameNormal") ;
		}
		
		if(m_Panel01WheelObj != null)
		{
			m_Panel01WheelObj.SetActive(true);
		}

		StartCoroutine(WaitToCloseTransitBGWhenFeverEnd());
	}

	IEnumerator WaitToCloseTransitBGWhenFeverEnd()
	{
		yield return null ;

		if(m_CarTransitDisplayObj != null)
		{
			m_CarTransitDisplayObj.SetActive(false) ;
		}
		
		if(m_FeverOriginBackgroundObj != null)
		{
			m_FeverOriginBackgroundObj.SetActive(false);
		}
		
		if(m_FeverChangeBackgroundObj != null)
		{
			m_FeverChangeBackgroundObj.SetActive(false);
		}

		if(m_Panel00Background_FeverObj != null)
		{
			m_Panel00Background_FeverObj.SetActive(false);
		}
	}

	/// <summary>
	/// Ends the transit by showing the wheels and the fever background, then one frame later hides
	/// both transit backgrounds; the car display is left as it is.
	/// </summary>
	public void TransitEndAndOpenObject()
	{
		if(m_Panel01WheelObj != null)
		{
			m_Panel01WheelObj.SetActive(true);
		}

		if(m_Panel00Background_FeverObj != null)
		{
			m_Panel00Background_FeverObj.SetActive(true);
		}


		StartCoroutine(WaitToCloseFeverTransitObj());
	}

	IEnumerator WaitToCloseFeverTransitObj()
	{

		yield return null;
		
		if(m_FeverOriginBackgroundObj != null)
		{
			m_FeverOriginBackgroundObj.SetActive(false);
		}
		
		if(m_FeverChangeBackgroundObj != null)
		{
			m_FeverChangeBackgroundObj.SetActive(false);
		}
	}

	/// <summary>
	/// Copies up to 25 values. A longer resultAry throws IndexOutOfRangeException, and a shorter
	/// one leaves the remaining slots with their earlier values. Example: resultAry[7] == 2 stores
	/// 2 in m_WheelAry[7] and 18 in m_WheelWithFeverFrameIDAry[7].
	/// </summary>
	public void SetWheelData(int[] resultAry)
	{
		for(int i = 0 ; i< resultAry.Length ; i++)
		{
			m_WheelAry[i] = resultAry[i] ;
		}

		for(int j = 0 ; j< resultAry.Length ; j++)
		{
			m_WheelWithFeverFrameIDAry[j] = resultAry[j] ;
			
			if(m_WheelWithFeverFrameIDAry[j] == 2)
			{
				m_WheelWithFeverFrameIDAry[j] = 18 ;
			}
		}
	}

	/// <summary>
	/// Fills every row of the five wheels from the buffer at cell i*5+j, so wheel 2 row 3 reads
	/// entry 13. Each new symbol info pairs the type GetSymbolTypeByID(0) returns with the
	/// converted index.
	/// </summary>
	public void ChangeOriginSprite()
	{
		int iWheelX = 5 ;
		int iWheelY = 5 ;
		
		Symbol.Types editTypes ;
		
		for(int i = 0 ; i< iWheelX ; i++)
		{
			WheelNew wheelNew = m_OriginFrameSpriteChangeObj[i].GetComponent<WheelNew>() ;

			for(int j = 0 ; j< iWheelY ; j++)
			{
				if(m_OriginFrameSpriteChangeObj[i] != null && wheelNew != null)
				{
					int SPIdx = GameData.Instance.convertToSymbolIndex(m_WheelWithFeverFrameIDAry[i*5+j]) ;
					
					editTypes = wheelNew.GetSymbolTypeByID(0);
					Symbol.Infomation symbolInfo = new Symbol.Infomation(editTypes, SPIdx) ;

					wheelNew.ChangeSymbolForSingle(symbolInfo, j) ;

					// Rows 0 and 4 are still updated but then hidden, leaving only rows 1 to 3
					// visible.
					if(j== 0 || j == 4)
					{
						wheelNew.Symbols[j].SetActive(false) ;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same fill as ChangeOriginSprite, applied to the fever wheels, again hiding rows 0 and 4.
	/// </summary>
	public void ChangeFeverSprite()
	{
		int iWheelX = 5 ;
		int iWheelY = 5 ;
		
		Symbol.Types editTypes ;
		
		for(int i = 0 ; i< iWheelX ; i++)
		{
			WheelNew wheelNew = m_FeverFrameSpriteChangeObj[i].GetComponent<WheelNew>() ;
			
			for(int j = 0 ; j< iWheelY ; j++)
			{
				if(m_FeverFrameSpriteChangeObj[i] != null && wheelNew != null)
				{
					int SPIdx = GameData.Instance.convertToSymbolIndex(m_WheelWithFeverFrameIDAry[i*5+j]) ;
					
					editTypes = wheelNew.GetSymbolTypeByID(0);
					Symbol.Infomation symbolInfo = new Symbol.Infomation(editTypes, SPIdx) ;

					wheelNew.ChangeSymbolForSingle(symbolInfo,j) ;



					if(j== 0 || j == 4)
					{
						wheelNew.Symbols[j].SetActive(false) ;
					}

				}
			}
		}
	}

	/// <summary>
	/// Rebuilds lock frames and shiny objects from the passed array instead of the stored buffer,
	/// testing the raw value 2 rather than the rewritten 18. Example: array[7] == 2 gives x 1 and y
	/// 2, so frame 7 is shown with its sprite animation restarted and shiny object 7 is shown; the
	/// same value at y 0 or 4 hides both.
	/// </summary>
	public void RecoveryToSetFeverFrame(int[] array)
	{
		int iMaxWheelX = 5 ;
		int iMaxWheelY = 5 ;

		for(int x = 0 ; x < iMaxWheelX ; x++)
		{
			for(int y = 0 ; y< iMaxWheelY ; y++)
			{
				int iIndex = array[x * 5 + y] ;

				if(iIndex == 2)
				{
					if(y != 0 && y !=4)
					{
						m_FeverLockFrameObj[x * 5 + y].SetActive(true);

						UISpriteAnimationPlus objAnimPlus = m_FeverLockFrameObj[x * 5 + y].GetComponent<UISpriteAnimationPlus>() ;
						
						objAnimPlus.ResetSpriteAnim() ;
						objAnimPlus.PlaySpriteAnim() ;
						
						m_FeverLockShinyObj[x * 5 + y].SetActive(true);
					}
					else
					{
						m_FeverLockFrameObj[x * 5 + y].SetActive(false);
						m_FeverLockShinyObj[x * 5 + y].SetActive(false);

					}
				}
				else
				{
					m_FeverLockFrameObj[x * 5 + y].SetActive(false);
					m_FeverLockShinyObj[x * 5 + y].SetActive(false);
				}
			}
		}
	}

	public void HideFeverFrame()
	{
		if(m_FeverFrameRootObj != null)
		{
			m_FeverFrameRootObj.SetActive(false);
		}
	}

	/// <summary>
	/// Must be started with StartCoroutine; it waits m_fWaitToHideFeverFrame seconds and then does
	/// what HideFeverFrame does.
	/// </summary>
	public IEnumerator WaitToHideFeverFrame()
	{
		yield return new WaitForSeconds(m_fWaitToHideFeverFrame);
		
		if(m_FeverFrameRootObj != null)
		{
			m_FeverFrameRootObj.SetActive(false);
		}
	}

	public void ShowFeverFrame()
	{
		if(m_FeverFrameRootObj != null)
		{
			m_FeverFrameRootObj.SetActive(true);
		}
	}

	/// <summary>
	/// Only shiny objects change: a cell shows its shiny object when its buffer value is 18 and its
	/// row is 1 to 3, and every other cell hides it.
	/// </summary>
	public void ShowFeverShinyFrame()
	{
			int iWheelX = 5 ;
			int iWheelY = 5 ;
			int iIdx ;
			
			for(int i = 0 ; i< iWheelX ; i++)
			{
				for(int j = 0 ; j< iWheelY ; j++)
				{
					iIdx = m_WheelWithFeverFrameIDAry[i*5+j] ;
					
					if(iIdx == 18)
					{
						if(j!= 0 && j !=4)
						{
							m_FeverLockShinyObj[i*5+j].SetActive(true);
						}
						else
						{
							m_FeverLockShinyObj[i*5+j].SetActive(false);
							
						}
					}
					else
					{
						m_FeverLockShinyObj[i*5+j].SetActive(false);
					}
					
				}
			}
	}

	/// <summary>
	/// Opens the frame root, then shows a lock frame, with its sprite animation reset and replayed,
	/// for each cell that ShowFeverShinyFrame would light; every other lock frame is hidden, and
	/// shiny objects are left as they are.
	/// </summary>
	public void ResetSpAndOpenFeverFrame()
	{
		int iWheelX = 5 ;
		int iWheelY = 5 ;
		int iIdx ;
		
		if(m_FeverFrameRootObj != null)
		{
			m_FeverFrameRootObj.SetActive(true);
		}
		
		for(int i = 0 ; i< iWheelX ; i++)
		{
			for(int j = 0 ; j< iWheelY ; j++)
			{
				iIdx = m_WheelWithFeverFrameIDAry[i*5+j] ;
				
				if(iIdx == 18)
				{
					if(j!= 0 && j !=4)
					{
						m_FeverLockFrameObj[i*5+j].SetActive(true);
						
						UISpriteAnimationPlus objAnimPlus = m_FeverLockFrameObj[i*5+j].GetComponent<UISpriteAnimationPlus>() ;
						objAnimPlus.ResetSpriteAnim() ;
						objAnimPlus.PlaySpriteAnim() ;
					}
					else
					{
						m_FeverLockFrameObj[i*5+j].SetActive(false);
					}
				}
				else
				{
					m_FeverLockFrameObj[i*5+j].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Writes symbol 18 straight into the main game wheels for each cell in rows 1 to 3 whose
	/// buffer value is 18; other cells are not touched and keep what the main game shows.
	/// </summary>
	public void ChangeMGWheelSymToFeverFrame()
	{
		//change the wheel symbol fast , if animation not finish~
		
		int iWheelX = 5 ;
		int iWheelY = 5 ;
		int iIdx ;
		
		for(int i = 0 ; i< iWheelX ; i++)
		{
			for(int j = 0 ; j< iWheelY ; j++)
			{
				iIdx = m_WheelWithFeverFrameIDAry[i*5+j] ;
				
				if(iIdx == 18)
				{
					if(j!= 0 && j !=4)
					{
						m_MainGameHostVer2.FeatureGameChangeSymbolByIndex(i,j,18);
					}
				}
			}
		}
	}

	/// <summary>
	/// positionID is a flat cell index: 13 gives wheel 13/5 = 2 and symbol 13%5 = 3, which is set
	/// to 19.
	/// </summary>
	public void ChangeMGSymWhenHitJackpot(int positionID)
	{
		int iWheelID = positionID / 5 ;
		int iSymID = positionID % 5 ;
		
		m_MainGameHostVer2.FeatureGameChangeSymbolByIndex(iWheelID, iSymID, 19);
	}

	/// <summary>
	/// Shows the fever background and hides the main background one frame later, without the car
	/// transit.
	/// </summary>
	public void RecoverAndChangeToFeverBG()
	{
		if(m_Panel00Background_FeverObj != null)
		{
			m_Panel00Background_FeverObj.SetActive(true) ;
		}

		StartCoroutine(WaitToRecoverAndChangeToFeverBG());
	}

	IEnumerator WaitToRecoverAndChangeToFeverBG()
	{
		yield return null;

		if(m_Panel00BackgroundObj != null)
		{
			m_Panel00BackgroundObj.SetActive(false);
		}
	}
	
}
