/*
 * Shows a running point total in the first UILabel found on this object or its children.
 * Separately, it shows a number beside the _Xword label that fades in after a delay and can be
 * faded out again. SetDisplayNumber writes the number, shifts _DisplayTrans left by its character
 * count and arms a timer that Update checks each frame. When the delay passes, DisplayNumber fades
 * both labels in over 0.1 seconds; FadeOutDisplay fades them back over 1 second.
 */
using UnityEngine;


//----------------------------------------------
//			Bingo Grid   Total Wins   
//----------------------------------------------

public class G35_BG_TotalWin : MonoBehaviour
{
    public UILabel _Number;
    public UILabel _Xword;
    public Transform _DisplayTrans;
    public Color _FadeInColor;
    public Color _FadeOutColor;

    public int Points
    {
        get { return m_nPoints; }
    }

    private int m_nPoints = 0;
    private UILabel m_PointLabel;
    private TweenColor m_twcNumber;
    private TweenColor m_twcXword;
    /// <summary>
    /// -1 means no fade-in is pending. A positive value is a delay in seconds measured from
    /// m_fLastTime.
    /// </summary>
    private float m_fDelayTime = -1;
    private float m_fLastTime;

    void Awake()
    {
        m_PointLabel = GetComponentInChildren<UILabel>();
        m_PointLabel.text = m_nPoints.ToString();
        m_twcNumber = _Number.gameObject.GetComponent<TweenColor>();
        m_twcXword = _Xword.gameObject.GetComponent<TweenColor>();
    }

    // Update is called once per frame
    void Update()
    {
        // A delay of zero or less never passes this test, so DisplayNumber does not run for it.
        if (m_fDelayTime > 0 && Time.time - m_fLastTime > m_fDelayTime)
        {
            DisplayNumber();
            m_fDelayTime = -1;
        }
    }

    public void AddPoints(int nScore)
    {
        SetPoints(m_nPoints + nScore);
    }

    public void SetPoints(int nScore)
    {
        m_nPoints = nScore;
        m_PointLabel.text = m_nPoints.ToString();
    }

    public void SetDisplayNumber(int nScore, float fDelay)
    {
        _Number.text = nScore.ToString();

        int nlength =0;

        nlength = _Number.text.Length ;

        // Example: 250 gives "250", length 3, so the group moves to x = -120. Lengths above 4
        // leave the position unchanged, and a minus sign counts toward the length.
        switch( nlength )
        {
            case 1:
                _DisplayTrans.localPosition = new Vector3( 0,0,0);
                break;
            case 2:
                _DisplayTrans.localPosition = new Vector3( -45,0,0);
                break;
            case 3:
            _DisplayTrans.localPosition = new Vector3(-120,0 ,0) ;
            break;
            case 4:
            _DisplayTrans.localPosition = new Vector3(-180 ,0,0) ;
            break;
        }

        m_fDelayTime = fDelay;
        m_fLastTime = Time.time;
    }

    void DisplayNumber()
    {
        // Each tween is disabled and reset before its colors change, then re-enabled to run from
        // _FadeOutColor to _FadeInColor.
        m_twcNumber.enabled = false;
        m_twcNumber.Reset();
        m_twcXword.enabled = false;
        m_twcXword.Reset();

        m_twcNumber.from = _FadeOutColor;
        m_twcNumber.to = _FadeInColor;
        m_twcNumber.duration = 0.1f;
        m_twcXword.from = _FadeOutColor;
        m_twcXword.to = _FadeInColor;
        m_twcXword.duration = 0.1f;

        m_twcNumber.enabled = true;
        m_twcXword.enabled = true;
    }

    public void FadeOutDisplay()
    {
        m_twcNumber.enabled = false;
        m_twcNumber.Reset();
        m_twcXword.enabled = false;
        m_twcXword.Reset();

        m_twcNumber.from = _FadeInColor;
        m_twcNumber.to = _FadeOutColor;
        m_twcNumber.duration = 1.0f;
        m_twcXword.from = _FadeInColor;
        m_twcXword.to = _FadeOutColor;
        m_twcXword.duration = 1.0f;

        m_twcNumber.enabled = true;
        m_twcXword.enabled = true;
    }
}
