/*
 * Drives a group of Animators through one integer "State" parameter and a shared playback speed.
 * The group comes from the inspector or, when that is empty, from the child Animators found in
 * Awake. The static SetState finds the handler under a given transform and forwards the call to
 * the instance method. Reset puts each animator back to state 0 at speed 1.
 */
using UnityEngine;
using System.Collections;

public class FishAnimatorHandler : MonoBehaviour
{
    [SerializeField]
    private Animator[] m_AnimatorList;

	private void Awake()
	{
		// A null list and a zero-length list both trigger the search, and GetComponentsInChildren
		// also includes Animators on this object itself.
		if( m_AnimatorList == null || m_AnimatorList.Length == 0 )
		{
			m_AnimatorList = GetComponentsInChildren<Animator>();
		}
	}

    public static void SetState( Transform Fish, EFishAnimaitonState State)
    {
        if (Fish == null )
        {
            return;
        }

        FishAnimatorHandler AnimationHandler = Fish.GetComponentInChildren<FishAnimatorHandler>();
        if ( AnimationHandler == null )
        {
            Debug.LogError("FishAnimatorHandler SetState ObjectName: " + Fish.name + " FishAnimatorHandler is null!");
            return;
        }

        AnimationHandler.SetState( State );
    }

    public void SetState( EFishAnimaitonState State )
    {
        if (m_AnimatorList == null)
        {
            return;
        }

        for (int Index = 0; Index < m_AnimatorList.Length; ++Index)
        {
            // The enum's integer value is what gets written, so animator transitions must test
            // those numbers; for example, a State whose value is 2 sets "State" to 2.
            m_AnimatorList[Index].SetInteger("State", (int)State);
        }
    }

    public void SetSpeed( float Speed )
    {
        if( m_AnimatorList == null )
        {
            return;
        }

        for( int i = 0; i < m_AnimatorList.Length; ++i )
        {
            m_AnimatorList[i].speed = Speed;
        }
    }

    public void Reset()
    {
        if (m_AnimatorList == null)
        {
            return;
        }

        for (int Index = 0; Index < m_AnimatorList.Length; ++Index)
        {
            m_AnimatorList[Index].SetInteger("State", 0);
            m_AnimatorList[Index].speed = 1;
        }
    }
    /// <summary>
    /// This coroutine variant writes the state for a single animator only after the current frame
    /// has finished.
    /// </summary>
    private IEnumerator SetState(Animator Anim, EFishAnimaitonState State)
    {
        yield return new WaitForEndOfFrame();
        Anim.SetInteger("State", (int)State);
    }
}
