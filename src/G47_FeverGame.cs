using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// G47's egg pick, run as the title's fever: three bonus symbols open the egg board (G47_SelectItemList); each egg
/// the player taps goes to the server (FeverSendNextLevel) and cracks to the jackpot it holds (0 grand to 3 mini)
/// while the jackpot pools stand still. The first jackpot found three times is won: its pool shows the amount
/// paid, the other eggs open, the win is counted and the main game goes on. The server's fever_map: key 0 the
/// egg's jackpot, 1 every egg's jackpot (-1 unopened), 2 the jackpot won (-1 while picking), 3 the win.
/// </summary>
public class G47_FeverGame : FeverGameBasePlus
{
    private enum FeverDataKey
    {
        EGG = 0,
        EGGS = 1,
        JACKPOT = 2,
        WIN = 3,
    }

    public GameObject m_EggBoard;
    public G47_SelectItemList m_SelectItemList;
    public G47_JackpotDisplayCtrl m_JackpotDisplayCtrl;
    public float m_fCrackTime = 1f;
    public float m_fShowWinTime = 3f;

    private bool m_bIsEnding = true;
    private Int16 m_sPicked = -1;

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    void Start()
    {
        m_SelectItemList.ItemSelectedEvent += OnEggSelected;
        m_EggBoard.SetActive(false);
    }

    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= OnNextLevel;
    }

    /// <summary>
    /// A new egg board, or (dataDic: START_GAME's) the one the server kept, with the eggs opened so far.
    /// </summary>
    public override void EnterFeverGame(IDictionary dataDic)
    {
        m_bIsEnding = false;
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += OnNextLevel;
        m_JackpotDisplayCtrl.LockJPUpdate(true);
        m_EggBoard.SetActive(true);
        m_SelectItemList.init();
        // The eggs a board before opened take taps again.
        m_SelectItemList.ResetAll();
        IList eggs = dataDic != null ? GetValue(dataDic["fever_map"] as IList, FeverDataKey.EGGS) as IList : null;
        if (eggs != null)
        {
            m_SelectItemList.ItemRecover(ToShortArray(eggs));
        }
        m_SelectItemList.SetColliderActive(true);
    }

    private void OnEggSelected(Int16 sIndex)
    {
        m_sPicked = sIndex;
        FeverSendNextLevel(sIndex);
    }

    private void OnNextLevel(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveFeverNextLevelArgs args = e as NetworkConnt.ReceiveFeverNextLevelArgs;
        IList map = args.m_iCode == 0 ? args.m_Data["fever_map"] as IList : null;
        m_SelectItemList.FlopItem(m_sPicked, Convert.ToInt16(GetValue(map, FeverDataKey.EGG)), false);
        int iJackpot = Convert.ToInt32(GetValue(map, FeverDataKey.JACKPOT));
        if (iJackpot < 0)
        {
            m_SelectItemList.SetColliderActive(true);
            return;
        }
        StartCoroutine(ShowJackpot(iJackpot, Convert.ToDouble(GetValue(map, FeverDataKey.WIN)), ToShortArray((IList)GetValue(map, FeverDataKey.EGGS))));
    }

    /// <summary>
    /// The jackpot won: once the last egg has cracked the others open, the pool shows what it paid and the win is
    /// counted; then the board closes and the pools go on.
    /// </summary>
    private IEnumerator ShowJackpot(int iJackpot, double dWin, Int16[] sEggs)
    {
        yield return new WaitForSeconds(m_fCrackTime);
        for (int i = 0; i < sEggs.Length && i < m_SelectItemList.m_SelectItemList.Count; i++)
        {
            if (m_SelectItemList.m_SelectItemList[i].GetComponent<G47_EggCtrl>().AwardID < 0)
            {
                m_SelectItemList.FlopItem((Int16)i, sEggs[i], true);
            }
        }
        m_JackpotDisplayCtrl.CheckJPAwardNumber((G47_JackpotDisplayCtrl.JPAwardName)iJackpot, dWin);
        SetWinType(dWin);
        SetWinNum(dWin, true);
        yield return new WaitForSeconds(m_fShowWinTime);

        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= OnNextLevel;
        m_EggBoard.SetActive(false);
        m_JackpotDisplayCtrl.LockJPUpdate(false);
        m_JackpotDisplayCtrl.JPUpdateNow();
        m_bIsEnding = true;
    }

    private static object GetValue(IList map, FeverDataKey key)
    {
        foreach (IDictionary data in map)
        {
            if (Convert.ToInt32(data["key"]) == (int)key)
            {
                return data["value"];
            }
        }
        return null;
    }

    private static Int16[] ToShortArray(IList list)
    {
        Int16[] array = new Int16[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            array[i] = Convert.ToInt16(list[i]);
        }
        return array;
    }
}
