/*
 * Plays one bomb cell's explosion. PlayBoomByIDAry stores the neighbour marks and arms a small
 * state machine that Update advances. It shows the bomb sprite on the next frame and starts each
 * marked line timeline at frame 2 one second later. It then waits until the timelines are disabled
 * and sets m_TheEnd, which G09_FeatureRemote polls before finishing.
 */
using UnityEngine;

public class G09_FeatureSymbol : MonoBehaviour 
{
    enum BoomStatus 
    {
        InitAnimate,
        BoomSymbolPlay,
        BoomLinePlay,
        BoomEnd,
        PlayEnd,
    }

    public UITimeLine[] m_BoomTimeLineArray;
    public UISpriteAnimationPlus m_BoomSpriteAnimate;
    Timer _statusTimer = new Timer();
    /// <summary>
    /// Stays true once PlayEnd is reached, until the next PlayBoomByIDAry.
    /// </summary>
    public bool m_TheEnd = false;
    /// <summary>
    /// The caller's array itself; index i marks timeline i, with -1 meaning unmarked.
    /// </summary>
    private int[] m_iPlayBoomID;
    BoomStatus _status = BoomStatus.InitAnimate;
    BoomStatus _lastStatus = BoomStatus.InitAnimate;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (_status != _lastStatus)
        {
            _lastStatus = _status;
            _statusTimer.Reset();
        }
        if (_status == BoomStatus.BoomSymbolPlay)
        {
            PlayBoomSymbolAnimate();
            _status = BoomStatus.BoomLinePlay;
        }
        else if (_status == BoomStatus.BoomLinePlay)
        {

            // The timer was reset on the state change, so marked timelines start one second after
            // the bomb sprite.
            if (_statusTimer.IsAbove(1f, true))
            {
                for (int i = 0; i < m_iPlayBoomID.Length; i++)
                {
                    if (m_iPlayBoomID[i] != -1)
                    {
                        m_BoomTimeLineArray[i].GotoAndPlayFrame(2);
                    }
                }
                _status = BoomStatus.BoomEnd;
            }
        }
        else if (_status == BoomStatus.BoomEnd)
        {
            int iEndNum = 0;
            // Counts disabled timelines over the mark array's whole length, marked or not, so
            // unmarked ones must also be disabled for the count to match.
            for (int i = 0; i < m_iPlayBoomID.Length; i++)
            {
                if (!m_BoomTimeLineArray[i].enabled)
                {
                    iEndNum++;
                }
            }
            if (iEndNum == m_iPlayBoomID.Length)
            {
                _status = BoomStatus.PlayEnd;
            }
        }
        else if (_status == BoomStatus.PlayEnd)
        {
            m_TheEnd = true;
        }

    }

    public void PlayBoomByIDAry(int[] iBoomID)
    {
        // Ignores the call when either array is empty, leaving m_TheEnd as it was.
        if (m_BoomTimeLineArray.Length > 0 && iBoomID.Length > 0)
        {
            m_iPlayBoomID = iBoomID;
            _statusTimer.Reset();
            _status = BoomStatus.BoomSymbolPlay;
            m_TheEnd = false;
        }
    }

    public void PlayBoomSymbolAnimate()
    {
        m_BoomSpriteAnimate.ShowSprite(true);
        m_BoomSpriteAnimate.hideWhenEnd = true;
        m_BoomSpriteAnimate.ResetSpriteAnim();
        m_BoomSpriteAnimate.PlaySpriteAnim(true);
    }
}
