/*
 * Turns per-reel and per-symbol highlight objects on and off as reels spin, driven by flags loaded
 * from outside. SetWheelAndSymbInfo supplies the symbols-per-reel count and SetPreWinControlInfo
 * supplies a state per reel plus a reel-by-symbol table, and both must run before PreWinPerWheel
 * or any Show or Stop call that reads them. PreWinPerWheel lights one reel's frame, with sound 0,
 * and its flagged symbols, and may start a coroutine that hides the frame once that reel stops.
 * The Stop methods hide one reel's highlights or all of them.
 */
using UnityEngine;
using System.Collections;

public class PreWinController : MonoBehaviour
{
	private int m_iWheelAmount = 5;
	/// <summary>
	/// Row width used to turn a (reel, symbol) pair into an index into PreWinSymbolObjAry; it must
	/// not exceed the second dimension of the table passed to SetPreWinControlInfo.
	/// </summary>
	private int m_iWheelSymbolAmount = 5;
	private int m_iVisibleSymbolPerWheel = 3;
	private int m_iTotalSymbolCount = 25;
	
	public AudioManager m_AudioManager;
	/// <summary>
	/// Flat list of symbol highlights, one slot per symbol of each reel in reel order; null slots
	/// are logged and skipped.
	/// </summary>
	public GameObject[] PreWinSymbolObjAry;
	public GameObject[] PreWinWheelObjAry;
	/// <summary>
	/// One flag shared by all reels: it is set when any symbol highlight is shown and cleared by
	/// the next DisableSymbolPreWinShow call.
	/// </summary>
	private bool bIsPreWinSymbol = false;
	private bool bIsPreWinWheel = false;
	
	private bool m_bIsStopSameTime = false;
	private WheelStateController.WheelPrewinState[] IsHavePreWinWheelAry;
	/// <summary>
	/// Indexed [reel, symbol]; a value above zero marks that symbol for highlighting, and zero or
	/// less leaves it hidden.
	/// </summary>
	private int[,] iPreWinSymbolAry; // 記錄prewin的輪帶和符號
	private bool bIsHavePreWin = false;
	
	/// <summary>
	/// Reports the bPrewin flag from the most recent SetPreWinControlInfo call, and false until one
	/// is made.
	/// </summary>
	public bool IsPreWinNow { get { return bIsHavePreWin; } }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ShowPreWinSymbolObjAry(int currentWheelIndex)
    {
        for (int i = 0; i < m_iWheelSymbolAmount; i++)
        {
            if (iPreWinSymbolAry[currentWheelIndex,i] > 0)
            {
                // Example: with 5 symbols per reel, reel 2 symbol 3 maps to index 2 * 5 + 3 = 13.
                int index = currentWheelIndex * m_iWheelSymbolAmount + i;
                Debug.Log("currentWheelIndex = " + currentWheelIndex + " * m_iWheelSymbolAmount = " + m_iWheelSymbolAmount + " i = " + i);
                if (PreWinSymbolObjAry != null && PreWinSymbolObjAry.Length > 0)
                {
                    if (PreWinSymbolObjAry[index] == null)
                    {
                        Debug.LogError("!!!!!   PreWinSymbolObjAry index " + index + " is null  !!!!!");
                        continue;
                    }

                    bIsPreWinSymbol = true;
                    PreWinSymbolObjAry[index].gameObject.SetActive(true);
                }
            }
        }
    }

    public void ShowPreWinWheelObjAry(int WheelIndex)
    {
        // Only the Prewin state lights the frame; any other state, such as NoPrewin, leaves it
        // untouched.
        if (IsHavePreWinWheelAry[WheelIndex] == WheelStateController.WheelPrewinState.Prewin)
        {
            Debug.Log("IsHavePreWinWheelAry[ " + WheelIndex + " ] == true");
            if (PreWinWheelObjAry != null && PreWinWheelObjAry.Length > 0)
            {
                if (PreWinWheelObjAry[WheelIndex] == null)
                {
                    Debug.LogError("!!!!!   PreWinWheelObjAry index " + WheelIndex + " is null  !!!!!");
                    return;
                }

                PreWinWheelObjAry[WheelIndex].gameObject.SetActive(true);
                m_AudioManager.PlaySound(0);
            }
        }
    }

	void DisableAllWheelPreWin()
	{
		if(PreWinWheelObjAry.Length > 0)
		{
			for( int i = 0 ; i < PreWinWheelObjAry.Length ; i++)
			{
				if(PreWinWheelObjAry[i] != null)
					PreWinWheelObjAry[i].gameObject.SetActive(false);
			}
			// The sound is stopped once, after all frames are hidden, and only when the array has
			// entries.
			m_AudioManager.StopSound(0);
		}
	}
	
	void DisableAllWheelSymbolPreWin()
	{
		if(PreWinSymbolObjAry.Length > 0)
		{
			for( int i = 0 ; i < PreWinSymbolObjAry.Length ; i++)
			{
				if(PreWinSymbolObjAry[i] != null)
					PreWinSymbolObjAry[i].gameObject.SetActive(false);
			}
		}
	}
	
	void DisableWheelPreWinShow(int Index)
	{
		if(PreWinWheelObjAry.Length > 0)
		{
			if(PreWinWheelObjAry[Index] != null)
			{
				// Checking activeSelf first means the sound is stopped only when this call
				// actually hides a visible frame.
				if(PreWinWheelObjAry[Index].gameObject.activeSelf)
				{
					PreWinWheelObjAry[Index].gameObject.SetActive(false);
					m_AudioManager.StopSound(0);
					
				}
			}
		}
	}

    void DisableSymbolPreWinShow(int previousWheelIndex)
    {
        // Because the flag is shared, once it is cleared a later call for another reel does
        // nothing until a Show call sets it again.
        if (bIsPreWinSymbol)
        {
            bIsPreWinSymbol = false;
            for (int i = 0; i < m_iWheelSymbolAmount; i++)
            {
                if (iPreWinSymbolAry[previousWheelIndex, i] > 0)
                {
                    int index = previousWheelIndex * m_iWheelSymbolAmount + i;
                    if (PreWinSymbolObjAry.Length > 0)
                    {
                        if (PreWinSymbolObjAry[index] != null)
                        {
                            Debug.LogError("DisableSymbolPreWinShow!");
                            PreWinSymbolObjAry[index].gameObject.SetActive(false);
                            continue;
                        }
                        else
                        {
                            Debug.LogError("!!!!!   PreWinSymbolObjAry index " + index + " is null  !!!!!");
                            continue;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Both highlights are shown first; the automatic hide runs only when the main game host exists
    /// and reports IsStopOnTime, otherwise the caller must hide the frame through a Stop method.
    /// </summary>
    public void PreWinPerWheel(double dDurationTime, int iCurrentWheelIndex, int iStopMode)
    {
        Debug.Log("!!!     PreWinPerWheel     !!!!");
        ShowPreWinWheelObjAry(iCurrentWheelIndex);
        ShowPreWinSymbolObjAry(iCurrentWheelIndex);

        MainGameHostVer2 CurrentMainGameHostVer2Instance = (MainGameHostVer2)MainGameAgent.Instance.getMainGameHostInstance();
        if (null != CurrentMainGameHostVer2Instance && CurrentMainGameHostVer2Instance.IsStopOnTime)
        {
            StartCoroutine(WaitForPreWinPerWheelStop(iCurrentWheelIndex, CurrentMainGameHostVer2Instance.m_WheelStateController.m_WheelManager.Wheels[iCurrentWheelIndex]));
        }
    }

    public IEnumerator WaitForPreWinPerWheelStop(int CurrentWheelIndex, WheelNew Wheel)
    {
        if (PreWinWheelObjAry.Length <= 0)
        {
            yield break;
        }

        if (PreWinWheelObjAry[CurrentWheelIndex] == null)
        {
            yield break;
        }

        // Polls once per frame until the reel stops or the highlight has already been hidden
        // by another path.
        while (PreWinWheelObjAry[CurrentWheelIndex].gameObject.activeSelf && Wheel.Status != WheelNew.State.Stop)
        {
            yield return new WaitForEndOfFrame();
        }

        // Hides the frame only if the loop ended because the reel stopped; if the frame was
        // already hidden elsewhere, nothing more is done.
        if (PreWinWheelObjAry[CurrentWheelIndex].gameObject.activeSelf)
        {
            DisableWheelPreWinShow(CurrentWheelIndex);
        }
    }

    public void StopPreviousWheelPreWin(int index)
    {
        DisableWheelPreWinShow(index);
    }

    public void StopPreviousSymbolPreWin(int previousWheelIndex)
    {
        DisableSymbolPreWinShow(previousWheelIndex);
    }
	
	public void StopAllWheelPreWin()
	{
		DisableAllWheelPreWin();
	}
	public void StopAllWheelSymbolPreWin()
	{
		DisableAllWheelSymbolPreWin();
	}

    public void SetPreWinControlInfo(WheelStateController.WheelPrewinState[] wheelAry, int[,] symbolAry, bool bPrewin)
	{
        // Both arrays are rebuilt and filled element by element, so later edits to the caller's
        // arrays do not change the highlights.
        IsHavePreWinWheelAry = new WheelStateController.WheelPrewinState[wheelAry.Length];
        iPreWinSymbolAry = new int[symbolAry.GetLength(0), symbolAry.GetLength(1)];

        for ( int i = 0; i < wheelAry.Length; ++i )
		{
            int iValue = (int)wheelAry[i];
            IsHavePreWinWheelAry[i] = (WheelStateController.WheelPrewinState)iValue;
			
			// Only rows 0 to wheelAry.Length - 1 are copied, so symbolAry needs at least that many
			// rows or this throws; any extra rows stay zero.
			for( int j = 0 ; j < symbolAry.GetLength(1) ; j++ )
			{
				iPreWinSymbolAry[i, j] = symbolAry[i, j];
			}
		}
		bIsHavePreWin = bPrewin;
	}

    public void SetPreWinControlInfo(bool[] wheelAry, int[,] symbolAry, bool bPrewin)
    {
        IsHavePreWinWheelAry = new WheelStateController.WheelPrewinState[wheelAry.Length];
        iPreWinSymbolAry = new int[symbolAry.GetLength(0), symbolAry.GetLength(1)];

        for (int i = 0; i < wheelAry.Length; ++i)
        {
            IsHavePreWinWheelAry[i] = wheelAry[i] ? WheelStateController.WheelPrewinState.Prewin : WheelStateController.WheelPrewinState.NoPrewin;
            for (int j = 0; j < symbolAry.GetLength(1); j++)
            {
                iPreWinSymbolAry[i, j] = symbolAry[i, j];
            }
        }
        bIsHavePreWin = bPrewin;
    }

	public void SetWheelAndSymbInfo(int wheelAmount, int wheelSymbolAmount, int visibleSymbolPerWheel, int totalSymbolCount)
	{
		m_iWheelAmount = wheelAmount;
		m_iWheelSymbolAmount = wheelSymbolAmount;
		m_iVisibleSymbolPerWheel = visibleSymbolPerWheel;
		m_iTotalSymbolCount = totalSymbolCount;
	}

    public int[,] GetPreWinSymbolAry()
    {
        return iPreWinSymbolAry;
    }

    public WheelStateController.WheelPrewinState[] GetPreWinWheelAry()
    {
        return IsHavePreWinWheelAry;
    }
}
