/*
 * Plays the QTE result panel for a star count. Any positive count picks the success bottom and
 * text (index 0) and jumps the star timeline to count minus one. Zero or less picks index 1 and
 * skips the jump. The panel then approaches, and CheckCanExit reports when it is fully shown and
 * the star jump has stopped.
 */
using UnityEngine;

[AddComponentMenu( "NGUI/Interaction/Hunter/QTE Comment" )]
public class HunterUIQteComment : MonoBehaviour
{
    public TimeLineShowBehavior m_show;
    public TimeLineJumpBehavior m_starJump;
    public TimeLineMutiShowBehavior m_starBottomShow;
    public TimeLineMutiShowBehavior m_textShow;
    public NGUISpriteChange m_SuccessTextChange;

    private UITimeLine m_jumpTimeline;
    void Awake()
    {
        m_jumpTimeline = m_starJump.GetComponent<UITimeLine>();
    }

    public void Show( int _starCount )
    {
        m_show.ShowReady();
        if( _starCount > 0 )
        {
            m_starBottomShow.ShowIndex = 0;
            m_textShow.ShowIndex = 0;
            // Star counts start at 1 and jump targets start at 0, so 3 stars jumps to target 2.
            m_starJump.JumpOther( _starCount - 1 );
            
        }
        else
        {
            m_starBottomShow.ShowIndex = 1;
            m_textShow.ShowIndex = 1;
        }
        m_SuccessTextChange.ChangeSprite( _starCount );
        m_show.ShowApproach();
    }

    public void Exit()
    {
        m_show.ShowCanExit();
    }

    public bool CheckCanExit()
    {
        return m_show.State == TimeLineShowBehavior.ShowState.PERFORM && !m_jumpTimeline.enabled;
    }
}
