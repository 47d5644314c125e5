/*
 * One cell of the flag chooser, holding a flag sprite and a check sprite. It starts with the flag
 * visible and the check hidden, and its two setters toggle each sprite, logging an error when that
 * sprite is not assigned.
 */
using UnityEngine;

public class FlagChooseUnit : MonoBehaviour {

    public UISprite m_FlagSp;
    public UISprite m_CheckSp;
    
    // Use this for initialization
	void Awake () {
        if( m_FlagSp != null )
        {
            m_FlagSp.gameObject.SetActive( true );
        }
        if( m_CheckSp != null )
        {
            m_CheckSp.gameObject.SetActive(false);
        }
	}
    
    public void SetCheckActive( bool bActive )
    {
        if( m_CheckSp != null )
        {
            m_CheckSp.gameObject.SetActive(bActive);
        }
        else
        {
            Debug.LogError("FlagChooseUnit SetCheckActive m_CheckSp == null");
        }
    }
    
    public void SetFlagActive( bool bActive )
    {
        if( m_FlagSp != null )
        {
            m_FlagSp.gameObject.SetActive(bActive);
        }
        else
        {
            Debug.LogError("FlagChooseUnit SetFlagActive m_FlagSp == null");
        }
    }
}
