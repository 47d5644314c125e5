using UnityEngine;

/// <summary>
/// G33 feature: the small panda's failing run (it goes home). PlayRun() shows and starts the run;
/// MusicCallBackEvent asks the owner for the run's sound; CloseAll() hides it.
/// </summary>
public class FortunePandaTinyBearFail : MonoBehaviour
{
    public delegate void MusicCallBack();
    public event MusicCallBack MusicCallBackEvent;

    public GameObject m_RunObj;
    public UISpriteAnimationPlus m_RunAnim;

    public void PlayRun()
    {
        if (m_RunObj != null)
            m_RunObj.SetActive(true);
        if (m_RunAnim != null)
        {
            m_RunAnim.gameObject.SetActive(true);
            m_RunAnim.PlaySpriteAnim(true);
        }
        CallMusic();
    }

    /// <summary>Also an animation event of the run.</summary>
    public void CallMusic()
    {
        if (MusicCallBackEvent != null)
            MusicCallBackEvent();
    }

    public void CloseAll()
    {
        if (m_RunAnim != null)
        {
            m_RunAnim.ResetSpriteAnim();
            m_RunAnim.gameObject.SetActive(false);
        }
        if (m_RunObj != null)
            m_RunObj.SetActive(false);
    }
}
