/*
 * Holds one prize slot on the wheel. setAwardWord stores an amount and tier, then displayAward
 * shows at most one of three displays for that tier and hides the rest. SMALL and MEDIUM write the
 * amount into the yellow or blue label as vertical text; LARGE passes the raw amount to the
 * big-award word and shows its background. NONE hides every display.
 */
using UnityEngine;

/// <summary>
/// 转盘中的盘子
/// </summary>
public class LuckyWheelDisk : MonoBehaviour {

	public enum AwardType
	{
		NONE=-1,
		SMALL,
		MEDIUM,
		LARGE
	}

	public LuckyWheelNeedle m_frontNeedle;	//正面底下的指针
	public LuckyWheelNeedle m_centerNeedle;	//中心的指针
	public LuckyWheelNeedle m_backNeedle;	//反面底下的指针
	public GameObject m_bigAwardBg;			//最大奖那个背景
	public LuckyBigAwardWord m_bigAwardWord;	//最大奖那个字体
	public UILabelPlus m_blueWord;		//中奖个数蓝色
	public UILabelPlus m_yellowWord;	//中奖个数黄色
	public GameObject m_light;			//发光的对象

	private AwardType m_type;
	/// <summary>
	/// Stays -1 until setAwardWord is called, and awardPrice returns it as is.
	/// </summary>
	private int m_awardMoney = -1;

	/// <summary>
	/// 设置光是否打开
	/// </summary>
	/// <param name="isOpen"></param>
	public void setLightIsOpen(bool isOpen)
	{
		m_light.SetActive (isOpen);
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 中奖的金额
	/// </summary>
	public int awardPrice{
		get{ return m_awardMoney;}
	}

	public AwardType awardType{
		get { return m_type;}
	}

	/// <summary>
	/// 设置中奖的金额
	/// </summary>
	public void setAwardWord(int num,AwardType type)
	{
		m_awardMoney = num;
		m_type = type;

		displayAward ();
	}

	/// <summary>
	/// 根据中奖的类别，显示不同颜色字体的金额
	/// </summary>
	private void displayAward()
	{
		bool isBigAwardIsShow = false;
		bool isYellowLabelIsShow = false;
		bool isBlueLabelIsShow = false;

		switch (m_type) 
		{
		case AwardType.SMALL:
			isYellowLabelIsShow = true;
			m_yellowWord.text= (awardSwitchDisplayForm(m_awardMoney));
			break;
		case AwardType.MEDIUM:
			isBlueLabelIsShow = true;
			m_blueWord.text = (awardSwitchDisplayForm(m_awardMoney));
			break;
		case AwardType.LARGE:
			isBigAwardIsShow = true;
			m_bigAwardWord.setDisplayWord(m_awardMoney);
			break;
		}

		// These run after the switch so that switching tiers hides any display left on by an
		// earlier call.
		m_bigAwardBg.SetActive (isBigAwardIsShow);
		m_bigAwardWord.gameObject.SetActive (isBigAwardIsShow);

		m_yellowWord.gameObject.SetActive (isYellowLabelIsShow);
		m_blueWord.gameObject.SetActive (isBlueLabelIsShow);

	}

	/// <summary>
	/// Puts a newline between the characters of the formatted amount so it reads top to bottom. For
	/// example, "abc" becomes "a\nb\nc", and an empty string returns empty.
	/// </summary>
	public string awardSwitchDisplayForm(int displayPrice)
	{
			string price = ChangeThousandToK.CheckMoney(displayPrice,false);
			string input = string.Empty;

			char[] ch = price.ToCharArray();
			int len = ch.Length;
			for (int i=0;i<len;i++)
			{
				// The last character gets no trailing newline.
				if(i == len - 1)
				{
					input += ch[i];
				}
				else
				{
					input = input+ch[i]+"\n";
				}
			}
			return input;
	}
	
}
