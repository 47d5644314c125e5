/*
 * Flags which reels show special sprites in their middle rows. Start hooks CheckWheelSymbol onto
 * every reel's shiny check, and the check returns a per-reel answer that, for reels 1 and 2, also
 * requires all earlier reels to have been flagged. Init hides the per-reel special-effect objects.
 * A per-reel guard plus a timed coroutine lets a special-symbol sound play at most once per reel
 * until its cooldown ends.
 */
using UnityEngine;
using System.Collections;

public class G38_SymbolEffect : MonoBehaviour
{
    public int[] m_iSpecialSpriteTypeAry;

    public WheelManager m_WheelManager;

    /// <summary>
    /// Start replaces this with the real reel count, and OnDestroy uses it to unsubscribe from the
    /// same reels.
    /// </summary>
    private int m_iWheelAmount = 5;
    private bool[] m_bShinyAry;

    /// <summary>
    /// Indexed by reel number, so these fixed five-entry arrays assume reel numbers 0 to 4.
    /// </summary>
    private bool[] _bSpecialEffect = new bool[5];
    private bool[] _bSpecialEffectIn = new bool[5];
    public GameObject[] m_Wheel0SpecialEffectsObjAry;
    public GameObject[] m_Wheel1SpecialEffectsObjAry;
    public GameObject[] m_Wheel2SpecialEffectsObjAry;
    public GameObject[] m_Wheel3SpecialEffectsObjAry;
    public GameObject[] m_Wheel4SpecialEffectsObjAry;
    public int[] m_iSpecialSymbolID;
    public AudioSource[] SpecialEffectSound;
    void Start ()
    {
        m_iWheelAmount = m_WheelManager.Wheels.Length;
        m_bShinyAry = new bool[m_iWheelAmount];

        for (int i = 0; i < m_iWheelAmount; i++)
        {
            m_WheelManager.Wheels[i].OnCheckNeedShinyEvent += new WheelNew.CheckNeedShinyDelegate(CheckWheelSymbol);
            m_bShinyAry[i] = false;
        }

        Init();
    }

    void Update ()
    {
  
    }

    void OnDestroy()
    {
        // Removing a freshly built delegate works because delegate removal matches on target and
        // method, not on instance.
        for (int i = 0; i < m_iWheelAmount; i++)
        {
            m_WheelManager.Wheels[i].OnCheckNeedShinyEvent -= new WheelNew.CheckNeedShinyDelegate(CheckWheelSymbol);
        }
    }

    #region 檢查一,二,三個輪子是否有五個都可能中獎，如果是的話回傳ture到WheelNew.CheckNeedShiny，否則回傳false
    public bool CheckWheelSymbol(Symbol.Infomation[] symbolInfo, int wheelNo)
    {
        // Every check first pushes this component's special sprite list to the reel being checked.
        m_WheelManager.Wheels[wheelNo].ChangeSpecialSpriteTypeAry(m_iSpecialSpriteTypeAry);

        bool result = false;

        int[] infoArr = new int[symbolInfo.Length];

        for (int i = 0; i < symbolInfo.Length; i++)
        {
            infoArr[i] = symbolInfo[i].SpriteIndex;

            // Only inner rows count, not the first or last. With five rows, indices 1, 2 and 3 are
            // tested.
            if (i > 0 && i < symbolInfo.Length - 1)
            {
                for (int j = 0; j < m_iSpecialSpriteTypeAry.Length; j++)
                {
                    if (m_iSpecialSpriteTypeAry[j] == infoArr[i])
                    {
                        result = true;
                    }
                }
            }
        }

        // The reel's own result is stored before it is combined, so later reels see each earlier
        // reel's own finding.
        m_bShinyAry[wheelNo] = result;

        // Reel 1 reports true only when reels 0 and 1 both have a special sprite. For example, if
        // reel 0 has one and reel 1 does not, the result is false. Other reel numbers return their
        // own result unchanged.
        if (wheelNo == 1)
        {
            if (m_bShinyAry[0] && m_bShinyAry[1])
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }

        if (wheelNo == 2)
        {
            if (m_bShinyAry[0] && m_bShinyAry[1] && m_bShinyAry[2])
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }

        return result;
    }
    #endregion

    private void Init()
    {
        // Effect objects are hidden only when special symbol IDs are configured. The loop length
        // comes from the reel 0 array, so the other four arrays must be at least that long. The
        // Unity null test skips empty slots.
        if (m_iSpecialSymbolID.Length > 0)
        {
            for (int i = 0; i < m_Wheel0SpecialEffectsObjAry.Length; i++)
            {
                if (m_Wheel0SpecialEffectsObjAry[i]) m_Wheel0SpecialEffectsObjAry[i].SetActive(false);
                if (m_Wheel1SpecialEffectsObjAry[i]) m_Wheel1SpecialEffectsObjAry[i].SetActive(false);
                if (m_Wheel2SpecialEffectsObjAry[i]) m_Wheel2SpecialEffectsObjAry[i].SetActive(false);
                if (m_Wheel3SpecialEffectsObjAry[i]) m_Wheel3SpecialEffectsObjAry[i].SetActive(false);
                if (m_Wheel4SpecialEffectsObjAry[i]) m_Wheel4SpecialEffectsObjAry[i].SetActive(false);
            }
        }
    }

    //===========================================================================================================
    #region 播放見面特效
    private void HandleSpecialEffects(Symbol.Infomation[] symbolInfo, int wheelNo)
    {
        if (m_iSpecialSymbolID.Length > 0 && wheelNo > -1)
        {
            int WheelNum = -1;

            // Only rows 1 to 3 are scanned. The break leaves just the ID loop, so WheelNum ends as
            // the index of the matching ID found in the last matching row.
            for (int i = 1; i < 4; i++)
            {
                for (int j = 0; j < m_iSpecialSymbolID.Length; j++)
                {
                    if (symbolInfo[i].SpriteIndex == m_iSpecialSymbolID[j])
                    {
                        _bSpecialEffect[wheelNo] = true;
                        WheelNum = j;
                        break;
                    }
                }
            }

            // The in-progress flag blocks a second trigger on the same reel until the coroutine
            // clears it.
            if (_bSpecialEffect[wheelNo] == true && _bSpecialEffectIn[wheelNo] == false)
            {
                _bSpecialEffectIn[wheelNo] = true;
                StartCoroutine(PlaySpecialEffectSound(wheelNo, WheelNum));
            }
        }
    }

    IEnumerator PlaySpecialEffectSound(int wheelNo,int IDNum)
    {
        // The trigger flag is cleared at once. The in-progress flag is cleared only after 0.28 +
        // 3.0 = 3.28 seconds, so the cooldown lasts that long.
        _bSpecialEffect[wheelNo] = false;
        yield return new WaitForSeconds(0.28f);
        SpecialEffectSound[IDNum].Play();
        yield return new WaitForSeconds(3.0f);
        _bSpecialEffectIn[wheelNo] = false;
    }
    #endregion
}
