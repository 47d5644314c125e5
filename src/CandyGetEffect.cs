using UnityEngine;
using System.Collections;

/// <summary>
/// G19 bonus: the sparkle of a caught candy; tells its candy when it is over.
/// </summary>
public class CandyGetEffect : MonoBehaviour
{
	public delegate void ActionEffectLater();

	public float m_fEffectTime = 0.8f;

	private ActionEffectLater m_action;

	public ActionEffectLater effectLaterAction
	{
		set { m_action = value; }
	}

	public void playEffect()
	{
		StartCoroutine(effectLater());
	}

	IEnumerator effectLater()
	{
		yield return new WaitForSeconds(m_fEffectTime);
		gameObject.SetActive(false);
		m_action();
	}
}
