using UnityEngine;

/// <summary>
/// G15 bonus: the player's plane (the 3D camera) in the fight. While enabled it flies on and may fire: one missile
/// at a time at the enemy in the sight, each costing one of the missiles left; the dashboard reloads it when the
/// hit has been shown (MissileReload).
/// </summary>
public class AirFighter_FlightController : MonoBehaviour
{
	public GameObject MissilePrefab;
	public float Speed = 50f;

	private GameObject _MissileClone;
	private bool _bLoaded = true;

	/// <summary>The missile fired last.</summary>
	public GameObject MissileClone
	{
		get { return _MissileClone; }
	}

	void Update()
	{
		transform.localPosition += transform.forward * Speed * Time.deltaTime;
	}

	public void Fire()
	{
		AirFighter_BonusGameCore core = AirFighter_BonusGameCore.Instance;
		if (!enabled || !_bLoaded || core._Life.RemainLife <= 0 || core._EnemyCreator.Locked < 0)
			return;
		_bLoaded = false;
		core._Life.SetHP(core._Life.RemainLife - 1);
		_MissileClone = (GameObject)Instantiate(MissilePrefab, transform);
		core.OnFireMissile(core._EnemyCreator.Locked);
	}

	public void MissileReload()
	{
		_bLoaded = true;
	}
}
