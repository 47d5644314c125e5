using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G15 bonus: the turning platform of fighters to choose from. A press takes the fighter in front; the host then
/// gives each fighter's missiles (InitFighterLife), the chosen one's become the player's, and the choice flashes
/// (TouchEffect) before the scene changes to the fight.
/// </summary>
public class AirFighter_SelectPlatform : MonoBehaviour
{
	public List<GameObject> _Fighters = new List<GameObject>();
	public List<UILabel> _LifeLabels = new List<UILabel>();
	/// <summary>Seconds each fighter stays in front.</summary>
	public float TurnTime = 1f;

	private int _nFront = 0;
	private float _fLastTurn;
	private bool _bChosen = false;
	private float _fEffectEnd = -1f;

	void Update()
	{
		if (_fEffectEnd >= 0f)
		{
			if (Time.time >= _fEffectEnd)
			{
				_fEffectEnd = -1f;
				AirFighter_BonusGameCore.Instance.OnSceneMaskStart();
			}
			return;
		}
		if (!_bChosen && Time.time - _fLastTurn >= TurnTime)
		{
			_fLastTurn = Time.time;
			_nFront = (_nFront + 1) % _Fighters.Count;
			transform.localEulerAngles = new Vector3(0f, 360f * _nFront / _Fighters.Count, 0f);
		}
	}

	public void InitFighterLife(int[] nLives)
	{
		for (int i = 0; i < nLives.Length && i < _LifeLabels.Count; i++)
			_LifeLabels[i].text = nLives[i].ToString();
		AirFighter_BonusGameCore.Instance._Life.InitHP(nLives[AirFighter_BonusGameCore.Instance.LastTouch]);
	}

	/// <summary>
	/// The chosen fighter blinks nCount times, fDuration each, then the scene changes.
	/// </summary>
	public void TouchEffect(float fDuration, int nCount)
	{
		TweenAlpha twa = TweenAlpha.Begin(_Fighters[AirFighter_BonusGameCore.Instance.LastTouch], fDuration, 0.3f);
		twa.style = UITweener.Style.PingPong;
		_fEffectEnd = Time.time + fDuration * nCount * 2;
	}

	void OnPress(bool isDown)
	{
		if (!isDown || _bChosen)
			return;
		_bChosen = true;
		AirFighter_BonusGameCore.Instance.OnTouchItem(_nFront);
	}
}
