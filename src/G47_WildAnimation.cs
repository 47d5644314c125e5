using UnityEngine;

/// <summary>
/// G47: a wild animation listed by the jackpot display (G47_JackpotDisplayCtrl.m_WildAnimationList).
/// </summary>
public class G47_WildAnimation : MonoBehaviour
{
}
