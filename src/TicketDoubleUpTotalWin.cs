/*
 * Shows the player's running coin and ticket totals on the double-up screen. GetServerInitMoney
 * stores the server totals and points both number animations at them. DoubleUpEffect then
 * retargets the coin animation, the ticket animation or both after a win, as chosen by _kind.
 */
using UnityEngine;


public class TicketDoubleUpTotalWin : MonoBehaviour
{
    public UILabelPlus m_CoinLabelPlus;
    public UILabelPlus m_GemLabelPlus;
    /// <summary>
    /// These are the last totals from GetServerInitMoney; the label and animation methods take
    /// their values as arguments instead.
    /// </summary>
    double iGemTotal;
    double iCoinTotal;

    public TweenScale _CoinTs;
    public TweenScale _TicketTs;

    public NumberAnimation m_CoinNumberAnimation;
    public NumberAnimation m_TicketNumberAnimation;

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    public void GetServerInitMoney(double tempGem, double tempCoin)
    {
        iGemTotal = tempGem;
        iCoinTotal = tempCoin;
        m_CoinNumberAnimation.SetTargetNumberAnimation(iCoinTotal, true);//必須設定為true，只會上升不會下降
        m_TicketNumberAnimation.SetTargetNumberAnimation(iGemTotal, true);//必須設定為true，只會上升不會下降
    }

    void UpdateInitCoinAndGem(double tempGem, double tempCoin)
    {
        m_GemLabelPlus.text = tempGem.ToString(); 
        if (tempCoin != 0)
        {
            // "#,#" groups thousands (1234567 becomes "1,234,567") but renders zero as an empty
            // string, which is why zero takes the other branch.
            m_CoinLabelPlus.text = string.Format("{0:#,#}", tempCoin);//這樣才正確
        }
        else
        {
            m_CoinLabelPlus.text = tempCoin.ToString();
        }
    }

    void GetServerResultData(double tempGem, double tempCoin)
    {
    }

    void UpdateResultCoinAndGem(double tempGem, double tempCoin)
    {
        // Unlike UpdateInitCoinAndGem, this writes both values without thousands grouping.
        m_GemLabelPlus.text = tempGem.ToString();
        m_CoinLabelPlus.text = tempCoin.ToString();
    }


    //==============================DOUBLE UP==========================
    public void DoubleUpEffect(int _kind, double _iCoin, double _iTicket)
    {
        // 0 is coin only, 1 is ticket only and 2 is both; any other value changes nothing.
        if (_kind == 0)
        {
            CoinWinScaleEffect(_iCoin);
        }
        else if (_kind == 1) //TicketWinScaleEffect
        {
            TicketWinScaleEffect(_iTicket);
        }
        else if (_kind == 2)//Coin,Ticket 都有
        {
            CoinWinScaleEffect(_iCoin);
            TicketWinScaleEffect(_iTicket);
        }
    }

    void CoinWinScaleEffect(double _iCoin)
    {
        m_CoinNumberAnimation.SetTargetNumberAnimation(_iCoin, true);
    }

    void TicketWinScaleEffect(double _iTicket)
    {
        m_TicketNumberAnimation.SetTargetNumberAnimation(_iTicket, true);
    }
}
