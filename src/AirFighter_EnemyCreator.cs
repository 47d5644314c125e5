using UnityEngine;

/// <summary>
/// G15 bonus: the enemy planes of the fight, one in the sight at a time (Locked); a hit frees the sight for the next
/// one (UnLocked). The enemies come while the creator is enabled.
/// </summary>
public class AirFighter_EnemyCreator : MonoBehaviour
{
	public GameObject _EnemyPrefab;
	public Transform _EnemyRoot;

	private GameObject _Enemy;
	private int _nEnemyID = 0;

	/// <summary>The id of the enemy in the sight, -1 when none is.</summary>
	public int Locked
	{
		get { return _Enemy != null ? _nEnemyID : -1; }
	}

	void Update()
	{
		if (_Enemy == null)
			_Enemy = (GameObject)Instantiate(_EnemyPrefab, _EnemyRoot);
	}

	public void UnLocked()
	{
		if (_Enemy != null)
			Destroy(_Enemy);
		_Enemy = null;
		_nEnemyID++;
	}
}
