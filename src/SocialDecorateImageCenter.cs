using UnityEngine;

/// <summary>
/// The social decorations' image center. PatchFileService starts it once the content service is up (StartAwark);
/// from then on it counts as started.
/// </summary>
public class SocialDecorateImageCenter : MonoSingleton<SocialDecorateImageCenter>
{
    public bool m_bIsStarted = false;

    public void StartAwark()
    {
        m_bIsStarted = true;
    }
}
