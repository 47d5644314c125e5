using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// G37 bonus: the wheel of nine slots (the lucky wheel's pattern, LuckyWheelNewMain). Each slot shows its prize,
/// a zombie where it holds none; a spin turns the wheel to the slot the host drew, darkens the others and shows the
/// win, then hands on to ZombieNewYearBgManager (its ANIMATION state); the last spin also plays the extra
/// multiplier.
/// </summary>
public class BonusWheelMain : MonoBehaviour
{
	public static BonusWheelMain Instance;

	private static float[] s_DiskInfo = new float[0];
	private static int[] s_DiskType = new int[0];

	/// <summary>The wheel (slot i stops at the needle at 342 - 40 i degrees).</summary>
	public Transform m_Wheel;
	public LuckyWheelDisk[] m_diskList = new LuckyWheelDisk[0];
	public GameObject[] m_darkDisk = new GameObject[0];
	public LuckyWheelNewBtn m_SpinBtn;
	public UILabel m_WinLabel;
	public UILabel m_ThisWinLabel;
	public GameObject m_DoubleUpObj;
	public GameObject[] m_FireArrows = new GameObject[0];
	public float m_fSpinTime = 3f;
	public int m_iSpinRounds = 3;
	public float m_fAnimationDelay = 1f;

	[System.NonSerialized] public int m_recoverWinScore;
	[System.NonSerialized] public bool m_isRecover;

	private float m_fThisWin;

	/// <summary>The prizes of the wheel's slots, 0 for a zombie.</summary>
	public float[] DiskInfo
	{
		get { return s_DiskInfo; }
	}

	/// <summary>What the last spin's slot pays.</summary>
	public float ThisWin
	{
		get { return m_fThisWin; }
		set { m_fThisWin = value; }
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public static void setInitDisk(float[] DiskInfo, int[] DiskType)
	{
		s_DiskInfo = DiskInfo;
		s_DiskType = DiskType;
	}

	/// <summary>
	/// The player's facts as the lucky wheel's entry hands them over; the bonus wheel shows none of them.
	/// </summary>
	public static void setInitUserInfo(int iLv, double dExp, double dMoney, int iTicket, int iBet)
	{
	}

	/// <summary>Shows each slot's prize on the wheel.</summary>
	public void diskSet()
	{
		for (int i = 0; i < m_diskList.Length && i < s_DiskInfo.Length; i++)
		{
			LuckyWheelDisk.AwardType type = i < s_DiskType.Length ? (LuckyWheelDisk.AwardType)s_DiskType[i] : LuckyWheelDisk.AwardType.SMALL;
			m_diskList[i].setAwardWord((int)s_DiskInfo[i], s_DiskInfo[i] > 0 ? type : LuckyWheelDisk.AwardType.NONE);
			m_diskList[i].setLightIsOpen(false);
		}
	}

	public void btnSetClickEnable(bool isEnable, bool isSetLook)
	{
		m_SpinBtn.setClickable(isEnable);
	}

	public void setWinScore(float fWin, bool isAnim)
	{
		m_WinLabel.text = fWin.ToString("N0");
	}

	/// <summary>The wheel as it was left: slot iTo at the needle.</summary>
	public void ChangeBlockToStart(int iFrom, int iTo)
	{
		m_Wheel.localEulerAngles = new Vector3(0f, 0f, SlotAngle(iTo));
	}

	public void startScaleToShow()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.one * 0.1f;
		transform.DOScale(Vector3.one, 0.3f);
		diskSet();
		m_SpinBtn.setClickable(true);
	}

	public void ChangeToDoubleUp()
	{
		m_DoubleUpObj.SetActive(true);
		m_SpinBtn.setClickable(false);
	}

	/// <summary>The host's draw: the wheel turns some rounds and stops with slot iIndex at the needle.</summary>
	public void setSpinInfo(int iIndex, float fTotalWin)
	{
		m_ThisWinLabel.text = string.Empty;
		float fTarget = SlotAngle(iIndex) - 360f * m_iSpinRounds;
		m_Wheel.DOLocalRotate(new Vector3(0f, 0f, fTarget), m_fSpinTime, RotateMode.FastBeyond360)
			.SetEase(Ease.OutCubic)
			.OnComplete(() => StopOn(iIndex, fTotalWin));
	}

	private void StopOn(int iIndex, float fTotalWin)
	{
		for (int i = 0; i < m_darkDisk.Length; i++)
			m_darkDisk[i].SetActive(i != iIndex);
		m_diskList[iIndex].setLightIsOpen(true);
		m_ThisWinLabel.text = m_fThisWin > 0 ? m_fThisWin.ToString("N0") : string.Empty;
		setWinScore(fTotalWin, true);
		ZombieNewYearBgManager manager = ZombieNewYearBgManager.Instance;
		if (manager.m_isServerGameOver)
			StartCoroutine(manager.PlayExtraMultipleEff());
		manager.ChangeGameState(ZombieNewYearBgManager.GameState.ANIMATION, m_fAnimationDelay);
	}

	public IEnumerator SpreadFireArrowEff()
	{
		foreach (GameObject arrow in m_FireArrows)
		{
			arrow.SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
	}

	public IEnumerator StopFireArrowEff()
	{
		yield return new WaitForSeconds(0.5f);
		foreach (GameObject arrow in m_FireArrows)
			arrow.SetActive(false);
	}

	private float SlotAngle(int iIndex)
	{
		return 342f - 40f * iIndex;
	}
}
