/*
 * Tweens an object's local position, rotation and scale together between two serializable
 * snapshots. Position and scale are blended linearly, while rotation is slerped between
 * quaternions built from the stored Euler angles, so it follows the shortest turn rather than each
 * angle separately.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position, rotation and scale.
/// </summary>
[AddComponentMenu("NGUI/Tween/TransformZ")]
public class TweenTransformZ : UITweener
{
    [System.Serializable]
    public class TransformZ
    {
        public Vector3 m_position = Vector3.zero;
        public Vector3 m_rotation = Vector3.zero;
        public Vector3 m_scale = Vector3.one;

        /// <summary>
        /// Captures the local values so a snapshot can later serve as a from or to state;
        /// SetToTransform writes them back.
        /// </summary>
        public void SetFromTransform( Transform trans)
        {
            m_position = trans.localPosition;
            m_rotation = trans.localEulerAngles;
            m_scale = trans.localScale;
        }

        public void SetToTransform(Transform trans)
        {
            trans.localPosition = m_position;
            trans.localEulerAngles = m_rotation;
            trans.localScale = m_scale;
        }
    }

    public TransformZ from = new TransformZ();
    public TransformZ to = new TransformZ();

    Transform mTrans;
    protected override void OnUpdate(float factor, bool isFinished)
    {
        // If either snapshot is null, the transform is left untouched for that update.
        if( from != null && to != null )
        {
            if (mTrans == null)
                mTrans = transform;

            mTrans.localPosition = from.m_position * (1f - factor) + to.m_position * factor;
            mTrans.localScale = from.m_scale * (1f - factor) + to.m_scale * factor;
            mTrans.localRotation = Quaternion.Slerp(Quaternion.Euler(from.m_rotation), Quaternion.Euler(to.m_rotation), factor);
        }
    }

    static public TweenTransformZ Begin(GameObject go, float duration, TransformZ from, TransformZ to)
    {
        TweenTransformZ comp = UITweener.Begin<TweenTransformZ>(go, duration);
        // Fields are copied one by one into the component's own snapshots rather than storing the
        // caller's objects, so later edits to the passed snapshots do not change the running
        // tween.
        comp.from.m_position = from.m_position;
        comp.from.m_rotation = from.m_rotation;
        comp.from.m_scale = from.m_scale;

        comp.to.m_position = to.m_position;
        comp.to.m_rotation = to.m_rotation;
        comp.to.m_scale = to.m_scale;

        return comp;
    }
}
