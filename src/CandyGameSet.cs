using UnityEngine;

/// <summary>
/// G19 bonus: the catch. Candies fall one at a time from a random place at the top; the player moves the catcher
/// sideways (CandyPlayBtn) and a candy that reaches the catcher is caught: its score counts and the host is told.
/// A candy missed falls again from the top. When the jar's last candy is caught the play ends.
/// </summary>
public class CandyGameSet : MonoBehaviour
{
	public CandyPlayBtn m_playBtn;
	public CandyObject m_candy;
	public GameObject m_catcher;
	public UISpriteAnimationPlus m_catcherRun;
	public float m_fTop = 300f;
	/// <summary>The catcher's height; a candy lower than this is caught or missed.</summary>
	public float m_fCatchY = -200f;
	public float m_fCatchHalfWidth = 80f;
	public float m_fHalfWidth = 400f;

	private int[] m_scores = new int[0];
	private int m_caught;

	public void setScoreInfo(int[] scores, int caught)
	{
		m_scores = scores;
		m_caught = caught;
	}

	public void init()
	{
		m_playBtn.setClickEnable(true);
		dropCandy();
	}

	/// <summary>The candy the host is told of is the jar's last.</summary>
	public bool checkIsLastCandyForClient(int index)
	{
		return index >= m_scores.Length - 1;
	}

	public void updateChildIsRun(bool isRun)
	{
		m_catcherRun.enabled = isRun;
	}

	public void updateChildrenPos(float posX)
	{
		Vector3 pos = m_catcher.transform.localPosition;
		m_catcher.transform.localPosition = new Vector3(Mathf.Clamp(posX, -m_fHalfWidth, m_fHalfWidth), pos.y, pos.z);
	}

	void Update()
	{
		switch (m_candy.state)
		{
		case CandyObject.CandyState.INIT:
			m_candy.changeState(CandyObject.CandyState.FALL);
			break;
		case CandyObject.CandyState.FALL:
			if (m_candy.fall(Time.deltaTime) > m_fCatchY)
				break;
			if (Mathf.Abs(m_candy.transform.localPosition.x - m_catcher.transform.localPosition.x) <= m_fCatchHalfWidth)
				catchCandy();
			else
				dropCandy();
			break;
		case CandyObject.CandyState.END:
			if (m_caught < m_scores.Length)
				dropCandy();
			else
			{
				m_candy.changeState(CandyObject.CandyState.NONE);
				CandyShopGameMain.Instance.playEnd();
			}
			break;
		}
	}

	private void dropCandy()
	{
		m_candy.transform.localPosition = new Vector3(Random.Range(-m_fHalfWidth, m_fHalfWidth), m_fTop, 0f);
		m_candy.setInit();
	}

	private void catchCandy()
	{
		int index = m_caught++;
		m_candy.score = m_scores[index];
		m_candy.playGetCandyEffect();
		AudioManager.Instance.PlaySound((int)CandyShopGameMain.GameSound.CATCH_CANDY);
		CandyShopGameMain.Instance._TotalWin.AddPoints(m_scores[index]);
		CandyShopGameMain.Instance._life.SetLife(m_scores.Length - m_caught);
		if (m_caught == m_scores.Length)
			m_playBtn.setClickEnable(false);
		CandyShopGameMain.Instance.sendData(index);
	}
}
