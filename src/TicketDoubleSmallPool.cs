/*
 * Lays out six small card sprites under this object and slides the row one slot per round. Init
 * builds the cards from the last-five history. AddSmallPoker repaints those six children in turn
 * and parks each one at its round's slot. SmallPokerAnimation tweens the whole row by one 90-unit
 * slot.
 */
using UnityEngine;

public class TicketDoubleSmallPool : MonoBehaviour
{
	[SerializeField]
	private GameObject m_SmallPokerPrefabs;

	private UIPanel m_PoolPanel;
	private TweenPosition m_Tween;
	/// <summary>
	/// Next child to repaint. Init sets it to 5, and it then cycles 5, 0, 1 ... 5 over the six
	/// cards.
	/// </summary>
	private int m_LastIndex;

	public TicketDoubleSmallPool()
	{
	}

	public void Init(int[] LastFiveNumber, int[] LastFiveSuit)
	{
		m_LastIndex = 5;
		m_Tween = base.GetComponent<TweenPosition>();

		if (m_PoolPanel == null)
		{
			m_PoolPanel = base.GetComponentInParent<UIPanel>();
		}

		_InitCard(LastFiveNumber, LastFiveSuit);
	}

	public void SetPoolActive(bool IsActive)
	{
	}

	public void AddSmallPoker(int Round, int iNumber, int iColor)
	{
		GameObject temp = base.transform.GetChild(m_LastIndex).gameObject;
		temp.GetComponent<TicketPokerManager>().CardSpriteChange(iNumber, iColor);
		// Round 1 gives 180 - 450 = -270, which is the spot child 5 held when it was created.
		temp.transform.localPosition = new Vector2(-(this._GetMoveX(Round + 4)) + 180.0f, 0.0f);

		m_LastIndex++;

		if (m_LastIndex > 5)
		{
			m_LastIndex = 0;
		}
	}

	public void SmallPokerAnimation(int Round)
	{
		// Round 3 moves x from 180 to 270 and keeps the current y.
		m_Tween.from = new Vector3(_GetMoveX(Round - 1), base.transform.localPosition.y, 0);
		m_Tween.to = new Vector3(_GetMoveX(Round), base.transform.localPosition.y, 0);
		m_Tween.Reset();
		m_Tween.enabled = true;
	}

	//計算出要移動多少格
	private float _GetMoveX(int Round)
	{
		const int MOVE_UNIT_NUMBER = 90;
		return (MOVE_UNIT_NUMBER * Round);
	}

	//資料對應到牌的圖樣
	private void _InitCard(int[] LastFiveNumber, int[] LastFiveSuit)
	{
		int nNumberOfLastfive = LastFiveNumber.Length;

		// Always makes six cards; cards past LastFiveNumber.Length keep the prefab's look.
		for (int i = 0; i <= 5; ++i)
		{
			GameObject temp = NGUITools.AddChild(gameObject, m_SmallPokerPrefabs);
			temp.name = "PokerSamll " + i;
			temp.transform.localPosition = new Vector3(-(this._GetMoveX(i)) + 180.0f, 0.0f);
			temp.transform.localScale = new Vector3(0.25f, 0.25f, 1.00f);

			if (i < nNumberOfLastfive)
				temp.GetComponent<TicketPokerManager>().CardSpriteChange(LastFiveNumber[i], LastFiveSuit[i]);
		}
	}
}
