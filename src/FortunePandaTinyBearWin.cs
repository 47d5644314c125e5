using UnityEngine;

/// <summary>
/// G33 feature: the small panda's winning run (it brings the feature). PlayRun() shows and starts the run;
/// MusicCallBackEvent asks the owner for the run's sound; CloseAll() hides it.
/// </summary>
public class FortunePandaTinyBearWin : MonoBehaviour
{
    public delegate void MusicCallBack();
    public event MusicCallBack MusicCallBackEvent;

    public GameObject m_RunObj;
    public UISpriteAnimationPlus m_RunAnim;

    public void PlayRun()
    {
        m_RunObj.SetActive(true);
        m_RunAnim.gameObject.SetActive(true);
        m_RunAnim.PlaySpriteAnim(true);
        CallMusic();
    }

    /// <summary>Also an animation event of the run.</summary>
    public void CallMusic()
    {
        MusicCallBackEvent();
    }

    public void CloseAll()
    {
        m_RunAnim.ResetSpriteAnim();
        m_RunAnim.gameObject.SetActive(false);
        m_RunObj.SetActive(false);
    }
}
