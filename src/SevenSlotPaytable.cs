/*
 * Shows each symbol's payout scaled by the current bet. InitAllOddsBase stores a base table and
 * bet and raises a flag. The next Update clears the flag and calls UpdateAllOddsByBet. That method
 * multiplies the field chosen by each row's iType by the bet and hands it to SetOdds, which writes
 * the label text and sets the reward icon. Row i of the table maps to label i and gem object i.
 * The bingo lights are separate objects switched on and off by index.
 */
using UnityEngine;

public class SevenSlotPaytable : MonoBehaviour {

    public enum OddsID {
        NON = -1,
        FireSeven = 0,
        ReadSeven,
        BlueSeven,
        AnySeven,
        Bell,
        Bar,
        Cherry,
        AnyTwoCherry,
        AnyOneCherry,
        AnySymbol,
    }

    public enum OddsType {
        MONEY = 0,
        FREE_SPIN,
        GEM,
    }

    public struct SEVEN_SLOT_PAY_TALBE {
        public int iType;
        public double dOddsMoney;
        public double dOddsGem;
        public int iOddsFreeSpin;
    }


    public UILabelPlus[] m_OddsLabelList;
    public GameObject[]  m_GemSpriteList;
    public GameObject[] m_BingoLightList;


    public int m_iBetValue;
    public bool m_bInitData;
    /// <summary>
    /// Unscaled odds per row, null until InitAllOddsBase. UpdateAllOddsByBet reads it without a
    /// null check, so InitAllOddsBase has to come first.
    /// </summary>
    SEVEN_SLOT_PAY_TALBE[] m_OddsBaseTable;




    void Start () {
        CloseAllBingoLight();
}

    /// <summary>
    /// Deferring to Update means the labels refresh on the frame after InitAllOddsBase, not inside
    /// that call.
    /// </summary>
    void Update(){
        if (m_bInitData) {
            m_bInitData = false;
            UpdateAllOddsByBet(m_iBetValue);
        }
    }

    public void CloseAllBingoLight () {

        if (m_BingoLightList == null) {
            return;
        }

        for (int i = 0; i < m_BingoLightList.Length; ++i) {

            SetActiveBingoLight(i, false);
        }
    }

    public void SetActiveBingoLight ( int index , bool pActive) {

        // Indexes at or beyond the end of the list are ignored.
        if (m_BingoLightList == null || m_BingoLightList.Length == 0 || index >= m_BingoLightList.Length) {
            return;
        }

        m_BingoLightList[index].SetActive(pActive);
    }

    public void InitAllOddsBase ( SEVEN_SLOT_PAY_TALBE[] oddsList , int iBetValue ) {

        m_OddsBaseTable = oddsList;
        m_iBetValue = iBetValue;
        m_bInitData = true;
    }

    /// <summary>
    /// SetMoney or SetFreeSpin
    /// </summary>
    /// <param name="iBetValue"></param>
    public void UpdateAllOddsByBet (int iBetValue  ) {

        for (int i = 0; i < m_OddsBaseTable.Length; ++i) {

            // Each type reads its own field, for example a MONEY row with dOddsMoney 2.5 at bet
            // 100 gives 250, and a FREE_SPIN row with iOddsFreeSpin 3 at bet 100 gives 300.
            // Unknown types fall back to the money field.
            switch (m_OddsBaseTable[i].iType) {
                case (int)OddsType.MONEY:
                    {
                        double dValue = m_OddsBaseTable[i].dOddsMoney * iBetValue;
                        SetOdds(i, m_OddsBaseTable[i].iType, dValue);
                        break;
                    }
                case (int)OddsType.GEM:
                    {
                        double dValue = m_OddsBaseTable[i].dOddsGem * iBetValue;
                        SetOdds(i, m_OddsBaseTable[i].iType, dValue);
                        break;
                    }
                case (int)OddsType.FREE_SPIN:
                    {
                        double dValue = m_OddsBaseTable[i].iOddsFreeSpin * iBetValue;
                        SetOdds(i, m_OddsBaseTable[i].iType, dValue);
                        break;
                    }
                default:
                    {
                        double dValue = m_OddsBaseTable[i].dOddsMoney * iBetValue;
                        SetOdds(i, m_OddsBaseTable[i].iType, dValue);
                        break;
                    }
            }
        }
    }

    void SetOdds ( int oddsID , int iType , double dValue) {

        if (m_OddsLabelList == null || oddsID >= m_OddsLabelList.Length) {
            return;
        }

        // The cast truncates toward zero before formatting, so 12.9 is formatted as 12.
        m_OddsLabelList[oddsID].text = ChangeThousandToK.CheckMoney((int)dValue, false);

        if (iType == (int)OddsType.GEM) {
            SetActiveRewardIcon(oddsID, true);
            // Only gem rows set a label color, and other rows keep whatever color the label
            // already had.
            m_OddsLabelList[oddsID].color = Color.green;
        } else {
            SetActiveRewardIcon(oddsID, false);
        }
    }

    void SetActiveRewardIcon ( int ID , bool bIsGem ) {

        if (m_GemSpriteList == null 
            || ID >= m_GemSpriteList.Length 
            ||m_GemSpriteList[ID] == null) {
            return;
        }

        // The icon is shown first. It then gets sprite 0 for gems and 1 for the other types, and
        // it is hidden again if the object has no NGUISpriteChange.
        m_GemSpriteList[ID].SetActive(true);

        NGUISpriteChange pSpriteChange = m_GemSpriteList[ID].GetComponent<NGUISpriteChange>();
        if (pSpriteChange != null) {
            int iIndex = bIsGem ? 0 : 1;
            pSpriteChange.ChangeSprite(iIndex);

        } else {
            m_GemSpriteList[ID].SetActive(false);
        }
    }

    #region FOR_DEBUGE
    /// <summary>
    /// Builds a table sized to the label list. Row 3 is FREE_SPIN and every other row is MONEY with
    /// integer-divided odds, for example row 0 gets 20000 and row 2 gets 6666. It is then applied
    /// with a bet of 2.
    /// </summary>
    void FakeData () {

       SEVEN_SLOT_PAY_TALBE[] pTable = new SEVEN_SLOT_PAY_TALBE[m_OddsLabelList.Length];

       for (int i = 0; i < pTable.Length; ++i) {
           if (i == 3) {

               pTable[i].iType = (int)OddsType.FREE_SPIN;

               pTable[i].dOddsGem = 10 /( i +1);
           } else {

               pTable[i].iType = (int)OddsType.MONEY;
               pTable[i].dOddsMoney = 20000 / (i + 1);
           }
       }

        InitAllOddsBase(pTable, 2);
    }
    #endregion
}
