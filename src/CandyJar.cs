/*
 * One choosable jar: showReady hides the count, openShowScore and openShowDrakScore reveal it
 * bright or dimmed, and a press reports the jar's index to its SelectCandyJarSet. setIndex and
 * setCandyJaySet must run before the first press.
 */
using UnityEngine;

/// <summary>
/// G19 bonus: one jar to choose from; it shows how many candies it holds once opened (dimmed for the jars not
/// chosen).
/// </summary>
public class CandyJar : MonoBehaviour
{
	public GameObject m_readyObj;
	public GameObject m_openObj;
	public UILabelPlus m_score;

	private int m_index;
	private SelectCandyJarSet m_jarSet;

	public void setIndex(int index)
	{
		m_index = index;
	}

	public void setCandyJaySet(SelectCandyJarSet jarSet)
	{
		m_jarSet = jarSet;
	}

	public void setScore(int score)
	{
		m_score.text = score.ToString();
	}

	public void setClickEnable(bool isEnable)
	{
		GetComponent<Collider>().enabled = isEnable;
	}

	public void showReady()
	{
		m_readyObj.SetActive(true);
		m_openObj.SetActive(false);
		m_score.gameObject.SetActive(false);
	}

	public void openShowScore()
	{
		open(new Color32(255, 255, 255, 255));
	}

	public void openShowDrakScore()
	{
		// Grey 110 on each channel at full alpha dims the count of a jar that was not chosen.
		open(new Color32(110, 110, 110, 255));
	}

	private void open(Color32 color)
	{
		m_readyObj.SetActive(false);
		m_openObj.SetActive(true);
		m_score.gameObject.SetActive(true);
		m_score.color = color;
	}

	void OnPress(bool isDown)
	{
		if (!isDown || !GetComponent<Collider>().enabled)
			return;
		// Disabling first means later presses fail the check above, so the jar reports only once.
		setClickEnable(false);
		AudioManager.Instance.PlaySound((int)CandyShopGameMain.GameSound.CLICK);
		m_jarSet.clickCandyJar(m_index);
	}
}
