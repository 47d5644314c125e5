/*
 * Shakes the object by jittering its position and rotation each frame, with a strength that drops
 * by a fixed step per frame, then snaps back to the pose captured when the shake began and
 * disables itself; Shake arms it again.
 */
using UnityEngine;

// 相机抖动效果
public class CameraShake : MonoBehaviour
{
	Vector3 originPosition;	// 原始位置
	Quaternion originRotation;	// 原角度
	Vector3 newPosition;
	Quaternion newRotation;
	public float m_shake_decay;	//震荡衰减
	public float m_shake_intensity;	//最烈震荡此处
	float m_intensity;

	public float m_range = 0.2f;


	// Use this for initialization
	void Start()
	{
		originPosition = transform.position;
		originRotation = transform.rotation;
		newPosition = originPosition;
		newRotation = originRotation;
	}

	void Update()
	{
		// With intensity 1 and decay 0.1 the shake lasts about ten frames, while a decay of zero
		// or less keeps it running.
		if (m_intensity > 0)
		{
			transform.position = newPosition + Random.insideUnitSphere * m_intensity;
			transform.rotation = new Quaternion(
				newRotation.x + Random.Range(-m_intensity, m_intensity) * m_range,
				newRotation.y + Random.Range(-m_intensity, m_intensity) * m_range,
				newRotation.z + Random.Range(-m_intensity, m_intensity) * m_range,
				newRotation.w + Random.Range(-m_intensity, m_intensity) * m_range);
			m_intensity -= m_shake_decay;

		}
		else//震荡结束，摄像机恢复原来状态
		{
			// Also reached on the first frame after the component is enabled without Shake, since
			// intensity starts at zero, so it turns itself off.
			End();
		}
	}

	/// <summary>
	/// 还原摄像机
	/// </summary>
	void End()
	{
		// Restores the pose captured in Shake, not the one from Start.
		transform.position = newPosition;
		transform.rotation = newRotation;
		this.enabled = false;
	}

	public void Shake()
	{
		Shake(m_shake_intensity, m_range, m_shake_decay);
	}
	//震动(最大的震动强度，范围，衰减)
	public void Shake(float intensity,float range,float decay)
	{
		// The current pose becomes the rest pose that End restores.
		newPosition = transform.position;
		newRotation = transform.rotation;
		m_intensity = intensity;
		m_shake_decay = decay;
		m_range = range;
		this.enabled = true;
	}
	public void ResetToEnd()
	{
		End();
	}

	void OnDisable()
	{
		End();
	}

}
