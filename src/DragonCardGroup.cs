using UnityEngine;
using System.Collections;

/// <summary>
/// G13 bonus: the five cards of a round. showCard deals them and tells the game set when they are shown; fadeOut
/// fades them away and then hands on to the game set's cardFadeOutLater.
/// </summary>
public class DragonCardGroup : MonoBehaviour
{
	public delegate void ActionShowLater();

	public float m_fShowTime = 1.0f;
	public float m_fFadeTime = 0.5f;

	private ActionShowLater m_action;

	public ActionShowLater showLaterAction
	{
		set { m_action = value; }
	}

	public void showCard()
	{
		StartCoroutine(later(m_fShowTime, false));
	}

	public void fadeOut()
	{
		StartCoroutine(later(m_fFadeTime, true));
	}

	IEnumerator later(float fTime, bool isFadeOut)
	{
		yield return new WaitForSeconds(fTime);
		if (!isFadeOut)
		{
			m_action();
			yield break;
		}
		DragonGameSet gameSet = GetComponentInParent<DragonGameSet>();
		gameObject.SetActive(false);
		gameSet.cardFadeOutLater();
	}
}
