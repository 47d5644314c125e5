/*
 * Fills one prize row from a TourPrizeData. Init writes the money and gem amounts and the rank,
 * which shows as a text label or as one of three sprites. Awake must run first, because it caches
 * the label and sprite under each row object that the setters write to. An amount of zero or less
 * hides its object. SetIconScale then enlarges and vertically centres whichever of money and gem
 * is the only one still active.
 */
using UnityEngine;

public class TourPrizeItem : MonoBehaviour {
	//--------Const---------
	private const float cons_fMagnification = 1.3f;

	//---------------------------------------
	public GameObject m_Money;
	public GameObject m_Gem;
	public GameObject m_Rank;
	public bool m_bIsShowRankIcon = false;
	public RankIconSprites m_RankIcon;

	private UILabel m_rankLabel;
	private UISprite m_rankSprite;
	private UILabel m_moneyLabel;
	private UISprite m_moneySprite;
	private UILabel m_gemLabel;
	private UISprite m_gemSprtie;
	

	// Use this for initialization
	void Awake () {
 		// Each lookup takes the first matching component on that object or its children, and Init
 		// depends on all six being set.
 		m_rankLabel   = m_Rank.GetComponentInChildren<UILabel>();
		m_rankSprite  = m_Rank.GetComponentInChildren<UISprite>();
		m_moneyLabel  = m_Money.GetComponentInChildren<UILabel>();
		m_moneySprite = m_Money.GetComponentInChildren<UISprite>();
		m_gemLabel    = m_Gem.GetComponentInChildren<UILabel>();
		m_gemSprtie   = m_Gem.GetComponentInChildren<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// The order matters because SetIconScale reads activeSelf, which the two amount setters may
	/// have just turned off.
	/// </summary>
	public void Init(TourPrizeData data, bool bForce = false) {
		SetMoneyNumber(data.m_iMoney);
		SetGemNumber(data.m_iGem);
		SetRankNumber(data.m_iRanking);
		SetIconScale();
	}

	private void SetIconScale() {
		// This acts only when exactly one of the two is active. If both are shown or both hidden,
		// nothing moves. The scale multiplies the current value, so repeated calls compound: 1
		// becomes 1.3, then 1.69.
		if(m_Gem.activeSelf && !m_Money.activeSelf) {
			m_Gem.transform.localPosition = new Vector3(m_Gem.transform.localPosition.x, 0, 0);
			m_Gem.transform.localScale = new Vector3(m_Gem.transform.localScale.x * cons_fMagnification, 
			                                         m_Gem.transform.localScale.y * cons_fMagnification, 1);
		}
		if(m_Money.activeSelf && !m_Gem.activeSelf) {
			m_Money.transform.localPosition = new Vector3(m_Money.transform.localPosition.x, 0, 0);
			m_Money.transform.localScale = new Vector3(m_Money.transform.localScale.x * cons_fMagnification, 
			                                           m_Money.transform.localScale.y * cons_fMagnification, 1);
		}
	}

	private void SetContentPosition () {
		// The offset is -30 per character plus 10 per full group of four characters. For example,
		// "125,000" has 7 characters, giving -210 + 10 = -200. The branches below pick the smaller
		// of the two offsets and apply it to both sprites so they line up.
		int iGem   = -m_gemLabel.text.Length * 30 + m_gemLabel.text.Length / 4 * 10;
		int iMoney = -m_moneyLabel.text.Length * 30 + m_moneyLabel.text.Length / 4 * 10;
		int iMove = 0;
		if(iGem > iMoney) {
			iMove = iMoney;
		}else if (iGem < iMoney) {
			iMove = iGem;
		}else {
			iMove = iGem = iMoney;
		}
		m_gemSprtie.transform.localPosition = new Vector3(iMove, 0, 0);
		m_moneySprite.transform.localPosition = new Vector3(iMove, 0, 0);
	}

	private void SetMoneyNumber(int number) {
		// Hiding the object leaves the label's old text in place. Positive values get group
		// separators in the current culture, so 1750000 becomes "1,750,000" under an English
		// culture.
		if(number <= 0) {
			m_Money.SetActive(false);
			return;
		}
		m_moneyLabel.text = string.Format("{0:#,0}", number);
	}

	private void SetGemNumber(int number) {
		if(number <= 0) {
			m_Gem.SetActive(false);
			return;
		}
		m_gemLabel.text = string.Format("{0:#,0}", number);
	}

	private void SetRankNumber(int number) {
		// When the flag is set, any value up to 3, including 0 or negatives, takes the icon path.
		// SetRankIcon changes the sprite name only for 1, 2 and 3, so other values keep whatever
		// sprite name was there before.
		if(number <= 3 && m_bIsShowRankIcon) {
			m_rankLabel.gameObject.SetActive(false);
			SetRankIcon(number);
			m_rankSprite.gameObject.SetActive(true);
		}else{
			m_rankLabel.text = number.ToString();
			m_rankLabel.gameObject.SetActive(true);
			m_rankSprite.gameObject.SetActive(false);
		}
	}

	private void SetRankIcon(int number) {
		switch(number)
		{
		case 1:
			m_rankSprite.spriteName = m_RankIcon.spriteNameNo1;
			break;
		case 2:
			m_rankSprite.spriteName = m_RankIcon.spriteNameNo2;
			break;
		case 3:
			m_rankSprite.spriteName = m_RankIcon.spriteNameNo3;
			break;
		}
	}

}
