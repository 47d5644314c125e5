using UnityEngine;
using System.Collections;

/// <summary>
/// G13 bonus: one role's attack on the dragon (one per role: archer, warrior, magician). Each swing plays one of its
/// animations at the frame rate set, shows the attack's score when asked, and reports its end through a callback set
/// from outside.
/// </summary>
public class DragonRoleAtt : MonoBehaviour
{
	public delegate void ActionAttLater();

	public UISpriteAnimationPlus m_anim;
	public UILabelPlus m_score;
	/// <summary>The frames of each of the role's attack animations.</summary>
	public int m_iFrames = 8;

	private DragonGameSet m_gameSet;
	private ActionAttLater m_action;
	private int m_iFrameRate = 12;
	private int m_attackNum;

	public ActionAttLater actionAttLater
	{
		set { m_action = value; }
	}

	public int attackNum
	{
		set { m_attackNum = value; }
	}

	public void setGameSet(DragonGameSet gameSet)
	{
		m_gameSet = gameSet;
	}

	public void setRoleFrameRate(int rate)
	{
		m_iFrameRate = rate;
	}

	public void setScoreDisplay(bool isDisplay)
	{
		m_score.gameObject.SetActive(isDisplay);
	}

	/// <summary>
	/// Plays the animation of that number; isLast marks the swing that ends the attack (its score shows).
	/// </summary>
	public void playAttack(int animIndex, bool isLast)
	{
		m_anim.namePrefix = gameObject.name + "_att" + animIndex + "_";
		m_anim.framesPerSecond = m_iFrameRate;
		m_anim.PlaySpriteAnim();
		m_score.text = m_attackNum.ToString();
		StartCoroutine(attLater((float)m_iFrames / m_iFrameRate));
	}

	IEnumerator attLater(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		m_action();
	}
}
