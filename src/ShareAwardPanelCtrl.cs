/*
 * Fills the labels of a share-award panel (win amount, key count, limits) and closes it
 * automatically after a configured delay. The first setWinNumLabel call starts the timer, and
 * OnDisable stops it and clears the flag, so the next showing restarts it. When the timer ends it
 * sends the second close button's function name to that button's target, the same message
 * setCloseFunction gives every button.
 */
using UnityEngine;
using System.Collections;

public class ShareAwardPanelCtrl : ResultMsg
{
    public GameObject m_WinNumPosRoot;
    public GameObject m_KeyPosRoot;
    public GameObject m_LimitLabelRoot;

	public UILabel m_dWinNumLabel;
	public UILabel m_iKeyNumLabel;
    public UISprite m_iKeySprite;
	public UILabel m_LimitLabel;
	public UILabel m_LimitGrayLabel;		// Total Bet Limit Label
	public UILabel m_CurrentMaxLabel;

    public UILabel m_YouWinLabel;

	public int iMultLangID;		// Total Bet Limit MultLang
    public int iMultLangID2;

    public UIButtonMessage[] m_closeBtns;
	
    /// <summary>
    /// True from the first setWinNumLabel call until OnDisable, so repeated amount updates start
    /// only one timer.
    /// </summary>
    private bool _IsWaitExit = false;	// WaitForExit 步驟需要的判斷法

    void Awake()
    {
        _IsWaitExit = false;
    }

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void OnDisable()
    {
        StopAllCoroutines();
        _IsWaitExit = false;
    }
	public void setWinNumLabel( double winNum)
	{
		m_dWinNumLabel.text = winNum.ToString("N0");

        if (!_IsWaitExit)
        {
            _IsWaitExit = true;
            SetWaitForExit();
        }
	}
    public void setKeyColor()
    {
        // Grays the key icon, the count and the current/max text; resetKeyColor restores them to
        // white.
        m_iKeySprite.color = Color.gray;
        m_iKeyNumLabel.color = Color.gray;
        m_CurrentMaxLabel.color = Color.gray;
    }
    public void resetKeyColor()
    {
        m_iKeySprite.color = Color.white;
        m_iKeyNumLabel.color = Color.white;
        m_CurrentMaxLabel.color = Color.white;
    }

	public void setCountLimit( int max )
	{
        m_LimitLabelRoot.SetActive(true);		// Must SetActive to TRUE before setting Text context, or will read NULL object.
        // Only one limit label is visible at a time: this method shows the plain one,
        // setTotalBetLimit the gray one, and each replaces every "{i}" with the number.
        m_LimitLabel.gameObject.SetActive(true);
        m_LimitGrayLabel.gameObject.SetActive(false);


        string MultLangString = MultLang.GetText(MultLangSet._Lobby, iMultLangID2);
        m_LimitLabel.text = MultLangString.Replace("{i}", max.ToString());
	}

	public void setTotalBetLimit( int betGate) 	// Betgate or BetLimit
	{
        m_LimitLabelRoot.SetActive(true);		// Must SetActive to TRUE before setting Text context, or will read NULL object.
        m_LimitGrayLabel.gameObject.SetActive(true);
        m_LimitLabel.gameObject.SetActive(false);


		// 抓取LangIndex語系中的文字(0)。在Panel元件中處理，把{i}替換成金額數字。
		string MultLangString = MultLang.GetText(MultLangSet._Lobby, iMultLangID);
		m_LimitGrayLabel.text = MultLangString.Replace("{i}", betGate.ToString());
	}

	public void setKeyNumLabel(double winNum)
	{
        m_iKeyNumLabel.text = winNum.ToString("N0");
    
	}

    public void setCurrentAndMaxKeys(int current, int max)
    {
        // Example: 3 and 5 give "(3/5) " with a trailing space.
        m_CurrentMaxLabel.text = "(" + current.ToString() + "/" + max.ToString() + ") ";
    }
		
    public void ResetWinAndLabelPos()
    {
        m_WinNumPosRoot.transform.localPosition = Vector3.zero;
        m_LimitLabelRoot.transform.localPosition = Vector3.zero;
    }

    public void setWinAndLabelPos(Vector3 pos)
    {
        m_WinNumPosRoot.transform.localPosition = pos;
        m_LimitLabelRoot.transform.localPosition = pos;
    }

    // Note!! 如果不是單一 Object 呼叫會有Bug !!
    // index1 = ok ; index2 = cancel
    public void setCloseFunction(GameObject target, string func)
    {
        if (m_closeBtns.Length > 0)
        {
            // Every button gets the same target and function, so OK and cancel act alike.
            foreach (UIButtonMessage msg in m_closeBtns)
            {
                msg.target = target;
                msg.functionName = func;
            }
        }
    }

    private void SetWaitForExit()
    {
        float fWaitForHideShareBoardTime = ArgsCtrl.Instance.m_fWaitForHideShareBoardTime;
        // The timer starts only for values greater than -1, so -1 turns auto-close off; e.g. 5
        // waits five seconds.
        if (fWaitForHideShareBoardTime.CompareTo(-1f) > 0)
        {
            StartCoroutine(WaitExit(fWaitForHideShareBoardTime));
        }
    }

    private IEnumerator WaitExit(float _ExitTime)
    {
        yield return new WaitForSeconds(_ExitTime);

        // Checked again after the wait, though OnDisable also stops this coroutine; m_closeBtns
        // needs at least two entries.
        if (_IsWaitExit)
        {
            // 使用第二個按鈕
            m_closeBtns[1].target.SendMessage(m_closeBtns[1].functionName);
        }
    }
}
