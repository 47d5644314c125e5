/*
 * Opens a table-game entry window from a button. It blocks a second open while something is shown
 * in front, instantiates the prefab under the target object at a local offset, and grows it from
 * zero to full scale over m_fAppearTime with an open sound. Unlike FishHunterOpenUI, it passes no
 * menu item or bet data to the new window.
 */
using UnityEngine;


/// <summary>
/// TableGame EntetGameUI OpenSetting:   for table game entry button to open EnterGameUI.
/// </summary>
public class OpenEnterGameUI : MonoBehaviour 
{
    //==== public variabke ====
    [SerializeField]
    private GameObject m_UIPrefab;
    [SerializeField]
    private GameObject m_TargetObj;
    [SerializeField]
    private Vector3 m_Position = new Vector3(0f,0f,0f);

    [SerializeField]
    private float m_fAppearTime = 0.2f;	

    //=========================================================================================
    public void OpenUI()
    {
        //=== forbid dobulbe click ===
        if ( LobbyHostAgent.Instance != null )
        {
            if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront() )
            {
                return;
            }

            // Marks the front slot as taken; the window's own close code must clear it before
            // another window can open.
            LobbyHostAgent.Instance.SetIsSomethingShowInFront( true );
        }

        GameObject go = Instantiate(m_UIPrefab
                                 , m_TargetObj.transform.position
                                 , Quaternion.identity) as GameObject;

        go.transform.parent        = m_TargetObj.transform;
        go.transform.localScale    = new Vector3( 0f , 0f , 0f );
        go.transform.localPosition = m_Position;

        TweenScale ts   = TweenScale.Begin ( go , m_fAppearTime , new Vector3( 1f , 1f , 1f ) );
        ts.method       = UITweener.Method.EaseOut;

        //==== play UI Open sound ====
        if ( MainGameAudioManager.Instance != null )
        {
            MainGameAudioManager.Instance.PlayOpenUISound();  
        }
    }

}
