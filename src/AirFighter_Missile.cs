using UnityEngine;

/// <summary>
/// G15 bonus: a missile in flight. Once the host has given its points (SetPoint) it reaches the enemy after its
/// flight time: the dashboard shows the hit (or the missiles won, or the miss) and the core counts it.
/// </summary>
public class AirFighter_Missile : MonoBehaviour
{
	public float FlightTime = 1f;

	private int _nPoint;
	private float _fHitTime = -1f;

	public void SetPoint(int nPoint)
	{
		_nPoint = nPoint;
		_fHitTime = Time.time + FlightTime;
	}

	void Update()
	{
		if (_fHitTime < 0f || Time.time < _fHitTime)
			return;
		_fHitTime = -1f;
		if (_nPoint == 0)
			AirFighter_Dashboard.Instance.ShowMissEffect();
		else
		{
			AirFighter_Dashboard.Instance.ShowHitNubmer(_nPoint);
			AirFighter_BonusGameCore.Instance.UnLockEnemy();
		}
		AirFighter_BonusGameCore.Instance.OnAddBonus(_nPoint);
		Destroy(gameObject);
	}
}
