/*
 * Holds delay, loop count and loop interval settings as inspector fields.
 */
using UnityEngine;

// 測試曲線等基礎功能
public class GroupDrawGizmos : MonoBehaviour
{
    public float DelayTime;
    public int LoopCount;
    public float LoopIntervalTime = 1f;
}
