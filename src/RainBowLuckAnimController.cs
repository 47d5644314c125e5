/*
 * Drives a box-opening animation whose outcome comes from ClickKind. Awake shows only the closed
 * box and caches the color tweens of the dark overlay and the closed box. ShowBoxOpenWin stores
 * ClickKind as _nWinType, then plays the matching open object and sound. The later circle and loop
 * steps branch on that stored value, so ShowBoxOpenWin must run before them. When their loop
 * begins, yellow and green also start the leaf shine and the leaf timeline.
 */
using UnityEngine;
using System.Collections;

public class RainBowLuckAnimController : MonoBehaviour {
	public enum WinType
	{
		YELLOW = 3,		// 黃色
		GREEN = 2,		// 綠色
		SCORE = 1,		// 分數
		BEER = -1,		// 啤酒
	}

	public GameObject BoxParent;
	public GameObject BoxWaitObj;
	public GameObject BoxCloseObj;
	public GameObject BoxOpenWinGreenObj;
	public GameObject BoxOpenWinGreenLoopObj;
	public GameObject BoxOpenWinGreenCircleObj;
	public GameObject BoxOpenWinYellowObj;
	public GameObject BoxOpenWinYellowLoopObj;
	public GameObject BoxOpenWinYellowCircleObj;
	public GameObject BoxOpenWinScoreObj;
	public GameObject BoxOpenWinScoreLoopObj;
	public GameObject BoxOpenWinBeerObj;
	public GameObject BoxOpenWinBeerLoopObj;
	public GameObject LeafCollectShinyObj;
	public GameObject BoxDarkObj;

	public RainBowLuckCollectEffect _CollectEffect;
	public RainBowLuckLeafController _LeafControl;
	public UITimeLine m_UITimeLine;
	public int ClickKind = 0;
	public Color32 DarkColor;

	private TweenColorAll _twcaOpenAll;
	private TweenColorAll _twcaStatic;
	private WinType _nWinType = WinType.GREEN;

	void Awake()
	{
		BoxWaitObj.SetActive(false);
		BoxCloseObj.SetActive(true);
		BoxOpenWinGreenObj.SetActive(false);
		BoxOpenWinGreenLoopObj.SetActive(false);
		BoxOpenWinGreenCircleObj.SetActive(false);
		BoxOpenWinYellowObj.SetActive(false);
		BoxOpenWinYellowLoopObj.SetActive(false);
		BoxOpenWinYellowCircleObj.SetActive(false);
		BoxOpenWinScoreObj.SetActive(false);
		BoxOpenWinScoreLoopObj.SetActive(false);
		BoxOpenWinBeerObj.SetActive(false);
		BoxOpenWinBeerLoopObj.SetActive(false);
		BoxDarkObj.SetActive(false);
		_twcaOpenAll = BoxDarkObj.GetComponent<TweenColorAll>();
		_twcaStatic = BoxCloseObj.GetComponent<TweenColorAll>();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// Animation 觸發函式
	private void ShowBoxWait()
	{
		BoxWaitObj.SetActive(true);
	}

	private void DisableBoxWait()
	{
		BoxWaitObj.SetActive(false);
	}

	private void ShowBoxOpenWin()
	{
		// ClickKind is cast without a check. A value that matches no member, such as the default
		// 0, shows nothing and plays no sound.
		_nWinType = (WinType)ClickKind;
		switch (_nWinType)
		{
		case WinType.YELLOW:
			BoxOpenWinYellowObj.SetActive(true);
			AudioManager.Instance.PlaySound(3);
			break;
		case WinType.GREEN:
			BoxOpenWinGreenObj.SetActive(true);
			AudioManager.Instance.PlaySound(2);
			break;
		case WinType.SCORE:
			BoxOpenWinScoreObj.SetActive(true);
			AudioManager.Instance.PlaySound(1);
			break;
		case WinType.BEER:
			BoxOpenWinBeerObj.SetActive(true);
			AudioManager.Instance.PlaySound(4);
			break;
		}
	}

	private void ShowBoxOpenWinCircle()
	{
		// Only yellow and green have a circle, so score and beer do nothing in this step.
		switch (_nWinType)
		{
		case WinType.YELLOW:
			BoxOpenWinYellowCircleObj.SetActive(true);
			break;
		case WinType.GREEN:
			BoxOpenWinGreenCircleObj.SetActive(true);
			break;
		}
	}

	private void ShowBoxOpenWinLoop()
	{
		switch (_nWinType)
		{
		case WinType.YELLOW:
			BoxOpenWinYellowLoopObj.SetActive(true);
			BoxOpenWinYellowCircleObj.SetActive(false);
			// The circle shown by ShowBoxOpenWinCircle is swapped for the loop here. The enum
			// value itself is passed to the leaf shine effect.
			ShowLeafCollectShining((int)WinType.YELLOW);
			_LeafControl.TimeLinePlayLeaf();
			break;
		case WinType.GREEN:
			BoxOpenWinGreenLoopObj.SetActive(true);
			BoxOpenWinGreenCircleObj.SetActive(false);
			ShowLeafCollectShining((int)WinType.GREEN);
			_LeafControl.TimeLinePlayLeaf();
			break;
		case WinType.SCORE:
			// Score and beer have no circle, so the open object itself is replaced by its loop.
			BoxOpenWinScoreObj.SetActive(false);
			BoxOpenWinScoreLoopObj.SetActive(true);
			break;
		case WinType.BEER:
			BoxOpenWinBeerLoopObj.SetActive(true);
			BoxOpenWinBeerObj.SetActive(false);
			break;
		}
	}

	private void ShowLeafCollectShining(int nValue)
	{
		_CollectEffect.LeafShinyEffect(nValue);
	}

	private void DisableCloseBox()
	{
		BoxCloseObj.SetActive(false);
	}

	// TimeLine
	public void TimeLinePlayWait(int iFrameCount)
	{
		m_UITimeLine.GotoAndPlayFrame(iFrameCount);
	}

	/// <summary>
	/// This is a coroutine, so the caller must start it. It jumps to the frame after 0.7 s, while
	/// TimeLinePlayWait jumps at once.
	/// </summary>
	public IEnumerator TimeLinePlay(int iFrameCount)
	{
		yield return new WaitForSeconds(0.7f);
		m_UITimeLine.GotoAndPlayFrame(iFrameCount);
	}

	// 變暗效果
	public void Dark()
	{
		// The closed box and the dark overlay both tween to DarkColor over 0.3 s, and Reset
		// restarts each tween from its beginning. Only the closed box's tween notifies BoxParent,
		// calling OpenNextObj when it finishes.
		_twcaStatic.Reset();
		_twcaStatic.eventReceiver = BoxParent;
		_twcaStatic.callWhenFinished = "OpenNextObj";
		_twcaStatic.to = DarkColor;
		_twcaStatic.duration = 0.3f;
		_twcaStatic.enabled = true;

		_twcaOpenAll.Reset();
		_twcaOpenAll.to = DarkColor;
		_twcaOpenAll.duration = 0.3f;
		_twcaOpenAll.enabled = true;
	}
}
