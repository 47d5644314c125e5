/*
 * Displays one coin package row: base coins, bonus percentage, total coins after the bonus, ticket
 * count, and price with its currency symbol. Awake saves the starting scales of the two coin
 * labels before Start first calls updateData. Each later updateData restores those scales and then
 * shrinks the labels sideways until they fit. A parent list sets the public fields and calls
 * updateData, or calls UpdateRate to change only the bonus rate.
 */
using UnityEngine;

public class BuyCoinListItem : MonoBehaviour
{
    public NGUISpriteChange m_SpecialSp;
	public UILabel m_BaseCoinsLabel;
    public UILabel m_FreeRateLabel;
    public UILabel m_SpecialFreeRateLabel;
	public UILabel m_TotalCoinsLabel;
	public UILabel m_TicketsLabel;	
	public UILabel m_TotalCostLabel;
	public UILabel m_CurrencyLabel;

	public GameObject m_ChooseHighlight;

    public double m_dCoinToBuy = 1500;
	public double m_dFreeRate = 0;
	public int m_iTicketsNum  = 0;
	public double m_dCost = 1.99;
	public string m_sCurrencyFormat = "N2";	// N2, N0
	public string m_sCurrencySymbol = "US$";
	
	private double m_dCoinToGet;
	
	private Vector3 m_V3OriBaseCoinsScale;
	private Vector3 m_V3OriCoinToGetScale;

    public void UpdateRate(float rate)
    {
        m_dFreeRate = rate;
        updateData();
    }

	public void SetSelected(bool isSel)
	{
		if(m_ChooseHighlight != null)
		{
			m_ChooseHighlight.SetActive(isSel);
		}
	}

	public void updateData()
	{
        // The total includes the bonus as a fraction: 1500 coins at rate 0.2 gives 1500 × 1.2 =
        // 1800.
        m_dCoinToGet = m_dCoinToBuy * (1 + m_dFreeRate);
		m_BaseCoinsLabel.text = string.Format("{0:N0}", m_dCoinToBuy);
        // The scale is reset first so a shorter number can grow back after an earlier shrink. The
        // loop then cuts the x scale by 0.5 per step until the measured width is at most 148.
        m_BaseCoinsLabel.transform.localScale = m_V3OriBaseCoinsScale;
		while(BaseFunc.CalcWidgetSize(m_BaseCoinsLabel).x > 148f)
		{
			Vector3 v = m_BaseCoinsLabel.transform.localScale;
			m_BaseCoinsLabel.transform.localScale = new Vector3(v.x - 0.5f, v.y, v.z);
		}
		
		// The rate is stored as a fraction, so 0.2 × 100 rounds to 20 and is shown as 20%.
		m_FreeRateLabel.text = string.Format("{0}%", (int)Mathf.Round((float)(m_dFreeRate * 100)));
        m_SpecialFreeRateLabel.text = string.Format("{0}%", (int)Mathf.Round((float)(m_dFreeRate * 100)));
		m_TotalCoinsLabel.text = string.Format("{0:N0}", m_dCoinToGet);
        m_TotalCoinsLabel.transform.localScale = m_V3OriCoinToGetScale;
		while(BaseFunc.CalcWidgetSize(m_TotalCoinsLabel).x > 135f)
		{
			Vector3 v = m_TotalCoinsLabel.transform.localScale;
			m_TotalCoinsLabel.transform.localScale = new Vector3(v.x - 0.5f, v.y, v.z);
		}
		m_CurrencyLabel.text = m_sCurrencySymbol;
		// The format string is spliced in at run time, so N2 shows 1.99 and N0 shows whole amounts
		// with no decimals.
		m_TotalCostLabel.text = string.Format("{0:"+ m_sCurrencyFormat +"}", m_dCost);

		m_TicketsLabel.text = string.Format("x{0}", m_iTicketsNum);

		if(m_SpecialSp != null)
		{
			m_SpecialSp.gameObject.SetActive(false);
		}
	}

	public void SetDataVisible(bool bIsVisible)
	{
		m_FreeRateLabel.gameObject.SetActive(bIsVisible);
        m_SpecialFreeRateLabel.gameObject.SetActive(bIsVisible);
		m_CurrencyLabel.gameObject.SetActive(bIsVisible);
		m_TotalCoinsLabel.gameObject.SetActive(bIsVisible);
		m_TotalCostLabel.gameObject.SetActive(bIsVisible);
		m_TicketsLabel.gameObject.SetActive(false);
		m_BaseCoinsLabel.gameObject.SetActive(bIsVisible);
	}
	
	void Start()
	{
		updateData();
	}
	
	void Awake()
	{
		// These are captured in Awake so they exist before Start's first updateData restores them.
		m_V3OriBaseCoinsScale = m_BaseCoinsLabel.transform.localScale;
		m_V3OriCoinToGetScale = m_TotalCoinsLabel.transform.localScale;
	}
}
