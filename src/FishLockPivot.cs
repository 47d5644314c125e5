/*
 * Sets the playback speed of a pointer Animator, which Awake looks up on this object when none is
 * assigned. Calls are ignored when no Animator exists.
 */
using UnityEngine;

/// <summary>
/// 指標動畫器。
/// </summary>
public class FishLockPivot : MonoBehaviour
{
    /// <summary>
    /// 指標動畫器。
    /// </summary>
    [SerializeField]
    private Animator m_Animator;

    private void Awake()
    {
        if( m_Animator == null )
        {
            m_Animator = GetComponent<Animator>();
        }
    }

    public void SetAnimationSpeed(float Speed)
    {
        if( m_Animator != null )
        {
            m_Animator.speed = Speed;
        }
    }
}
