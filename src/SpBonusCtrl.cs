/*
 * Holds inspector references and state flags for a special bonus button pair, its timer label,
 * fill bars and animations, plus static money values for a daily game; it declares only fields and
 * no methods.
 */
using UnityEngine;

public class SpBonusCtrl : MonoBehaviour {

	public static SpBonusCtrl Instance = null;

	public GameObject SpecialBonusBtnOn;
	public GameObject SpecialBonusBtnOff;
	public UILabel SpecialBonusTimeLabel;
	public UILabelPlus m_SpecialBonusWin;
	/// <summary>
	/// Read from NetworkConnt.Instance when the component is constructed, so it keeps whatever
	/// instance existed at that moment.
	/// </summary>
	NetworkConnt m_pNetwork = NetworkConnt.Instance;
	
	bool m_bIsPushSpBonus = false;
	bool m_bIsGetSpBonus_UpdateMoney = false;
	
	float m_fConut1Sec = 1f;
	public bool bNeedOpenSuperBonus = false;

	public bool bIsShowSuperBonus = false;

	public bool bAutoShowFinalStar = false;
	public GameObject m_getSpBonusAnimate;
	public UIFilledSprite m_SpBonusBarSp1;
	public UIFilledSprite m_SpBonusBarSp2;
	public GameObject SuperBounsAnimate;
	public MainGameAudioManager LobbyAudioMager;
	
	bool bLastButtonSound;
	
	public static bool bNeedDoSuperBonus;
	
	int iMaxStarCnt = 5;//Super Bonus

	bool bTurnToDailyGame = false;
	public static double dEntryDailyGameMoney = 0;
	public GameObject InputFiledControl;
	bool bDoDailyBonusEffect = false;
	public static double dDailyGetMoney = 0;
	NumberAnimation UserMoneyAni;
	public GameObject ObjNumberAni;
}
