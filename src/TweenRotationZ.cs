/*
 * Tweens one Euler angle of the object's local rotation, chosen by axis, from from to to, leaving
 * the other two angles as the transform currently reports them. Begin starts the tween through
 * UITweener and takes the current angle on the chosen axis as the start.
 */
using UnityEngine;

/// <summary>
/// Tween the object's local rotation.
/// </summary>

[AddComponentMenu("NGUI/Tween/Rotation Z")]
public class TweenRotationZ : UITweener
{
    public float from;
    public float to;

    public enum Type
    {
        X_AXIS,
        Y_AXIS,
        Z_AXIS,
    }
    public Type axis = Type.Z_AXIS;
    float rotationZ;
	Transform mTrans;

	public float RotationZ
    {
		get { return rotationZ; }
        set { rotationZ = value; }
    }

	public Transform cachedTransform 
	{
		get
		{
			if (mTrans == null) mTrans = transform;
			return mTrans; 
		} 
	}

	protected override void OnUpdate (float factor, bool isFinished) 
	{
		Vector3 rot = cachedTransform.localRotation.eulerAngles;

		// Interpolation is on the raw numbers before wrapping, so 350 to 370 turns 20 degrees
		// while 350 to 10 turns 340.
		float newRotation = from * (1f - factor) + to * factor;

		// Wrap the angles around 360.
		newRotation = Mathf.Repeat(newRotation, 360f);

		switch (axis)
		{
			case Type.X_AXIS:
				rot.x = newRotation;
				break;
			case Type.Y_AXIS:
				rot.y = newRotation;
				break;
			case Type.Z_AXIS:
				rot.z = newRotation;
				break;
		}

		cachedTransform.localRotation = Quaternion.Euler(rot);
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenRotationZ Begin (GameObject go, float duration, float rot)
	{
		TweenRotationZ comp = UITweener.Begin<TweenRotationZ>(go, duration);
		Vector3 e = comp.cachedTransform.localRotation.eulerAngles;
		comp.from = (comp.axis == Type.X_AXIS) ? e.x : (comp.axis == Type.Y_AXIS) ? e.y : e.z;
		comp.to = rot;
		return comp;
	}
}
