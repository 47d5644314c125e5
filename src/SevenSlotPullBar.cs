/*
 * Turns a downward drag on a lever into a spin request. A press arms the lever, and a drag whose
 * downward distance passes m_fSliceLimit calls PullBarAction. PullBarAction plays the bar
 * animation once, plays a sound and sends m_SendFunction to m_ReceivedTaget. When that animation
 * finishes, PullBack replays it in ping-pong, and its end calls PullFinished to allow another
 * pull. m_bOnPull blocks pulls during this cycle, and SetCanPull lets other code block them too.
 */
using UnityEngine;

public class SevenSlotPullBar : MonoBehaviour {

    public UISpriteAnimationPlus m_BarAni;
    public GameObject m_ReceivedTaget;
    public string m_SendFunction;

    float m_fSliceLimit;

    bool m_bOnPull;
    bool m_bIsPress;
    bool m_bCanPress = true;

    public void SetCanPull ( bool bEnable) {
        m_bOnPull = !bEnable;
    }

    void OnDrag(Vector2 delta) {
         if (m_bIsPress && !m_bOnPull && -(delta.y) > m_fSliceLimit) {
               m_bCanPress = false;
               m_bIsPress = false;
               PullBarAction();
               Debug.Log("======== Slice To ====" + "Value:(" + delta.y + ")====" );
         }        
    }

    void OnPress ( bool bEnable ) {

        // While a pull is running, presses are ignored, so m_bIsPress stays false until
        // PullFinished.
        if (m_bCanPress) {
            m_bIsPress = bEnable;  
        }     
    }

    void PullBarAction () {

        if (m_bOnPull) {
            return;
        }

        m_bOnPull = true;
           
        if (m_BarAni != null) {
            m_BarAni.ResetSpriteAnim();
            m_BarAni.PlaySpriteAnim();

            m_BarAni.style = UITweener.Style.Once;
            m_BarAni.callWhenFinished = "PullBack";
            m_BarAni.eventReceiver = gameObject;
        }

        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound("luckyslot_Start02");
        }
        PullSpin();
    }

    void PullBack () {
        m_BarAni.style = UITweener.Style.PingPong;
        m_BarAni.enabled = true;
        m_BarAni.callWhenFinished = "PullFinished";
        m_BarAni.eventReceiver = gameObject;

    }

    void PullFinished () {

        m_bOnPull = false;
        m_bCanPress = true;
    }

    void PullSpin () {

        if (m_ReceivedTaget != null) {

            m_ReceivedTaget.SendMessage(m_SendFunction);
        }
    }
}
