/*
 * Animates a number shown on a UILabel or UILabelPlus on the same object, stepping currentNumber
 * toward targetNumber in Update and rewriting the label after each step. SetTargetNumberAnimation
 * and SetTargetNumberAnimationEx compute a fixed step per tick from the distance and the duration.
 * SetTargetNumber instead moves the whole distance after a delay, and SetNumberNow writes the
 * value at once. SetIsForceLock pauses stepping and ForceFinishAnim snaps to the target on the
 * next frame. Starting an animation may play a coin sound, and disabling the component stops those
 * sounds.
 */
using UnityEngine;

public class NumberAnimation : MonoBehaviour {
	
	public enum NumberAudioType{
		None=0,
		CoinX2,
		CoinX3,
	}
	
	/// <summary>
	/// Both values are read only when an animation starts, where zero or negative values are
	/// replaced by 10 fps and 0.1 s.
	/// </summary>
	public float totalAnimationTime = 2f;			// 0.1s < totalAnimationTime < m
	public float updateFPS = 5;     				// 0.1 < updateFPS < m
	
	public double targetNumber = 0;
	public double currentNumber = 0;
	public double baseNumber = 0;
	public bool isInteger = false;
	public bool isComma = false;
	
	protected UILabel targetUI;
	protected UILabelPlus targetUIPlus;
	
	public MainGameAudioManager m_AudioMager = null;
	
	protected float animationTimeInPlay = 0;
	protected float updatingUnitTime = 0;
	protected double updatingUnitValue = 0;

    protected bool m_bIsAnimated = false;

    /// <summary>
    /// 是否為播放特殊調整數量動畫 但是 非最終值
    /// </summary>
    protected bool m_bIsPlayCoinEnd = false;
	public NumberAudioType numAudioType = NumberAudioType.None;
	
	/// <summary>
	/// Reads whichever label Init found, preferring the UILabel; returns empty when neither exists.
	/// </summary>
	public string GetLabelTxt{
		get{ 
			if(targetUI != null)
				return targetUI.text;
			else if(targetUIPlus != null)
				return targetUIPlus.text;
			
			return string.Empty;
		}
	}

    /// <summary>
    /// 數值動畫是否已結束
    /// </summary>
    public bool IsFinishAnim
    {
        get
        {
            return m_bIsFinishAnim;
        }
        set
        {
            m_bIsFinishAnim = value;
        }
    }
	
	// Use this for initialization
	void Start () 
	{
		Init();
	}

    bool bForceLockNumber = false;
    
    /// <summary>
    /// 是否強制 停止 數值顯示變化
    /// </summary>
    /// <param name="bSwitch"></param>
    public void SetIsForceLock(bool bSwitch)
    {
        Debug.Log("SetIsForceLock( " + bSwitch + " )");
        
        bForceLockNumber = bSwitch;
    }

    bool m_bForceFinishAnim = false;

    /// <summary>
    /// 強制 停止 動畫, 直接顯示 最終值
    /// </summary>
    public void ForceFinishAnim()
    {
        Debug.Log("ForceFinishAnim()");

        m_bForceFinishAnim = true;
    }

    bool m_bIsFinishAnim = false;

	// Update is called once per frame
	void Update () 
	{
        //強制停止
        if (m_bForceFinishAnim == true && targetNumber != currentNumber)
        {
            m_bForceFinishAnim = false;
            currentNumber = targetNumber;
            
            setNumberLabel();
        }

		if (!bForceLockNumber && targetNumber != currentNumber) 
		{
            animationTimeInPlay += Time.deltaTime;

            // Example: totalAnimationTime 2 and updateFPS 5 give a tick of 0.2 s, and going from 0
            // to 100 gives a step of 10; if 0.25 s has built up, the step is scaled to 12.5, so
            // uneven frames still follow the overall duration. With a zero tick, the full step is
            // added at once.
            if (animationTimeInPlay > updatingUnitTime)
            {
                currentNumber += (updatingUnitTime == 0) ? updatingUnitValue : updatingUnitValue * (animationTimeInPlay / updatingUnitTime);
                animationTimeInPlay = 0;

                // Checking the sign of the step lets one clamp serve both counting up and counting
                // down.
                if ((currentNumber >= targetNumber && updatingUnitValue >= 0)
                    || (currentNumber <= targetNumber && updatingUnitValue <= 0))
                {
                    currentNumber = targetNumber;
                }

                setNumberLabel();
            } //end of if (animationTimeInPlay > updatingUnitTime) 
		} 
		else
        {
            // This branch is reached whenever the value is at the target or locked; both branches
            // mark the animation finished, and the second also resets the elapsed time.
            if (targetNumber > 0 && currentNumber > 0 && targetNumber == currentNumber)
            {
                m_bIsFinishAnim = true;
            }
            else
            {
                m_bIsFinishAnim = true;
                animationTimeInPlay = 0;

            }
		    
		}
	}
	
	protected void Init()
	{
		animationTimeInPlay = 0;
		
		// With neither label present, the component disables itself and no further Update runs.
		if(targetUI == null)
		{
			targetUI = GetComponent<UILabel>();
			if(targetUI == null)
				targetUIPlus = GetComponent<UILabelPlus>();
				
			if(targetUI == null && targetUIPlus == null)
				enabled = false;
		}
		
		// This resets the shown value to 0 without touching targetNumber, so a target set before
		// Start is then reached by stepping from 0.
		currentNumber = 0;
		baseNumber = 0;

		setNumberLabel(true);
	}
	
	/// <summary>
	/// 取得 當前 本動畫 目標
	/// </summary>
	/// <returns>
	/// The current number.
	/// </returns>
	public double GetCurrentNumber()
	{
		return currentNumber;
	}
	
	/// <summary>
	/// 取得 當前 本動畫 應該要呈現 目標
	/// </summary>
	/// <returns>
	/// The target number.
	/// </returns>
	public double GetTargetNumber()
	{
		return targetNumber;
	}

	/// <summary>
	/// 現在 就 設定(取代)現在 對動畫值
	/// </summary>
	public void SetCurrentNumberNow(double target)
	{
		currentNumber = target;
		setNumberLabel();
	}
	
	/// <summary>
	/// 現在 就 設定(取代)  現在 與 將來要動畫的值
	/// </summary>
	public void SetNumberNow (double target)
	{
		currentNumber = target;
		targetNumber = target;
		setNumberLabel();
	}
	
	public void SetNumberNow (double target, bool isComma)
	{
		currentNumber = target;
		targetNumber = target;
		setNumberLabel(isComma);
	}
	
	/// <summary>
	/// 設定(取代) 動畫 目標值
	/// </summary>
	public void SetTargetNumberAnimation(double target, bool forceUpdate = false)
	{
		// forceUpdate restarts from the current value even when the target is unchanged. The step
		// is fixed here, so later changes to updateFPS or totalAnimationTime do not affect a
		// running animation.
		if(targetNumber != target || forceUpdate)
		{
            m_bIsAnimated = true;
            m_bIsFinishAnim = false;
			baseNumber = currentNumber;
			targetNumber = target;
			animationTimeInPlay = 0;

            if (updateFPS <= 0)
            {
                updateFPS = 10;
            }
            if (totalAnimationTime <= 0)
            {
                totalAnimationTime = 0.1f;
            }

			updatingUnitTime = 1.0f/updateFPS;
			updatingUnitValue = (targetNumber - baseNumber)*updatingUnitTime/totalAnimationTime;
			
            if (m_AudioMager == null && MainGameAudioManager.Instance != null)
                m_AudioMager = MainGameAudioManager.Instance;

			// numAudioType chooses the ending sound; None plays nothing.
			if(m_AudioMager)
			{
				Debug.Log("numAudioType: " + numAudioType);
				if(numAudioType == NumberAudioType.CoinX2)
					m_AudioMager.PlayCoinConutX2EndSound();
				else if(numAudioType == NumberAudioType.CoinX3)
					m_AudioMager.PlayCoinConutX3EndSound();
			}
		}
	}

    /// <summary>
    /// 設定動畫時間
    /// </summary>
    /// <param name="target"></param>
    /// <param name="totalTime"></param>
    /// <param name="forceUpdate"></param>
    public void SetTargetNumberAnimationEx(double target, float totalTime, bool forceUpdate = false)
    {
        if (targetNumber != target || forceUpdate)
        {
            m_bIsAnimated = true;
            m_bIsFinishAnim = false;
            baseNumber = currentNumber;
            targetNumber = target;
            animationTimeInPlay = 0;

            if (updateFPS <= 0)
            {
                updateFPS = 10;
            }
            if (totalAnimationTime <= 0)
            {
                totalAnimationTime = 0.1f;
            }

            updatingUnitTime = 1.0f / updateFPS;
            // Here the step uses the totalTime argument; totalAnimationTime only receives the same
            // fallback.
            updatingUnitValue = (targetNumber - baseNumber) * updatingUnitTime / totalTime;

            if (m_AudioMager == null && MainGameAudioManager.Instance != null)
                m_AudioMager = MainGameAudioManager.Instance;

            if (m_AudioMager)
            {
                Debug.Log("numAudioType: " + numAudioType);
                if (numAudioType == NumberAudioType.CoinX2)
                    m_AudioMager.PlayCoinConutX2EndSound();
                else if (numAudioType == NumberAudioType.CoinX3)
                    m_AudioMager.PlayCoinConutX3EndSound();
            }
        }
    }

    /// <summary>
    /// 設定(取代) 動畫 目標值
    /// </summary>
    /// <param name="target"></param>
    /// <param name="updateOnceDelayTime"></param>
    /// <param name="forceUpdate"></param>
	public void SetTargetNumber(double target, float updateOnceDelayTime, bool forceUpdate = false)
	{
		if(targetNumber != target || forceUpdate)
		{
            m_bIsAnimated = false;
            m_bIsFinishAnim = false;
			baseNumber = currentNumber;
			targetNumber = target;
			animationTimeInPlay = 0;

			// The delay becomes the tick and the whole distance a single step, so once the delay
			// has passed Update lands exactly on the target; a delay of 0 lands on the next frame.
			updatingUnitTime = updateOnceDelayTime;
			updatingUnitValue = targetNumber - baseNumber;
		}
	}

	protected void setNumberLabel(bool bUseComma = true)
	{
		// Non-integer mode uses "N0", which groups digits and rounds to a whole number; integer
		// mode with isComma uses "#0", which gives plain digits; otherwise bUseComma picks the
		// BaseFunc round-down helper with or without commas.
		if(targetUI != null)
		{
            if (!isInteger)
            {
                targetUI.text = currentNumber.ToString("N0");
            }
            else if (isInteger && isComma)
            {
                targetUI.text = currentNumber.ToString("#0");
            }
            else
            {
                if (bUseComma)
                {
                    //整數, 有逗點
                    targetUI.text = BaseFunc.RoundDownToPositiveIntStrWithComma(currentNumber);
                }
                else
                {
                    //整數, 無逗點
                    targetUI.text = BaseFunc.RoundDownToPositiveIntStr(currentNumber);
                }
            }
		}
		if(targetUIPlus != null)
		{
            if (!isInteger)
            {
                targetUIPlus.text = currentNumber.ToString("N0");
            }
            else if (isInteger && isComma)
            {
                targetUIPlus.text = currentNumber.ToString("#0");
            }
            else
            {
                if (bUseComma)
                {
                    targetUIPlus.text = BaseFunc.RoundDownToPositiveIntStrWithComma(currentNumber);
                }
                else
                {
                    targetUIPlus.text = BaseFunc.RoundDownToPositiveIntStr(currentNumber);
                }
            }
		}
	}
	
	void OnDisable()
	{
		if(m_AudioMager)
		{
			m_AudioMager.StopCoinConutMusic();
			m_AudioMager.StopCoinConutX2EndSound();
			m_AudioMager.StopCoinConutX3EndSound();
		}
	}
	
	
}
