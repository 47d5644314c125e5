using UnityEngine;
using System.Collections;

/// <summary>
/// G13 bonus: one card of a round. A press picks it (DragonGameSet.clickCard); when the host's answer is known the
/// card flips to show its kind (heal, attack 1-3, money) and score, the chosen one first, and tells the game set when
/// its flip is done.
/// </summary>
public class DragonPlayCard : MonoBehaviour
{
	public delegate void ActionFlopLater();

	public GameObject m_back;
	public GameObject m_front;
	public GameObject m_backDark;
	public NGUISpriteChange m_kind;
	public UILabelPlus m_score;
	public float m_fFlopTime = 0.5f;

	private DragonGameSet m_gameSet;
	private ActionFlopLater m_action;
	private int m_index;

	public int index
	{
		get { return m_index; }
		set { m_index = value; }
	}

	public ActionFlopLater flopLaterAction
	{
		set { m_action = value; }
	}

	public void setGameSet(DragonGameSet gameSet)
	{
		m_gameSet = gameSet;
	}

	/// <summary>Face down, not yet clickable.</summary>
	public void init()
	{
		m_back.SetActive(true);
		m_front.SetActive(false);
		setBackDrakEnable(false);
		setClickEnable(false);
	}

	public void setScore(int score)
	{
		m_score.text = score.ToString();
	}

	/// <summary>
	/// The face: 0 heal, 1-3 an attack of that strength, 4 money.
	/// </summary>
	public void setCardValue(DragonGameSet.ItemCode code, int attValue)
	{
		m_kind.ChangeSprite(code == DragonGameSet.ItemCode.ATTACK ? attValue : code == DragonGameSet.ItemCode.ADD_HP ? (int)DragonGameSet.CardValue.ADD_HP : (int)DragonGameSet.CardValue.GET_MONEY);
	}

	public void setBackDrakEnable(bool isDrak)
	{
		m_backDark.SetActive(isDrak);
	}

	public void setClickEnable(bool isEnable)
	{
		GetComponent<Collider>().enabled = isEnable;
	}

	/// <summary>
	/// Turns the card face up; the chosen card (isChosen) then tells the game set its flip is done.
	/// </summary>
	public void floorCard(bool isChosen)
	{
		StartCoroutine(flop(isChosen));
	}

	IEnumerator flop(bool isChosen)
	{
		yield return new WaitForSeconds(m_fFlopTime);
		m_back.SetActive(false);
		m_front.SetActive(true);
		if (isChosen)
			m_action();
	}

	void OnPress(bool isDown)
	{
		if (!isDown || !GetComponent<Collider>().enabled)
			return;
		setClickEnable(false);
		AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.UI_CLICK_01);
		m_gameSet.clickCard(m_index);
	}
}
