/*
 * Animates one wild slot. Play sets the slot sprite and starts a timed sequence: leaves first,
 * then the panda and wild animations. After 1.7 seconds it reports its wheel, place and symbol
 * through FinishCallBackEvent. Sounds are raised through delegate hooks, and CloseAll hides all
 * three animations.
 */
using UnityEngine;
using System.Collections;

public class FortunePandaFeatureWild : MonoBehaviour {

	public GameObject m_PandaAnimation;
	public GameObject m_LeafAnimation;
	public GameObject m_WildAnimation;

	public NGUISpriteChange m_SpriteChange;

	/// <summary>
	/// Stored for the finish callback. A second Play before that callback overwrites them, and both
	/// running coroutines then report the newer values.
	/// </summary>
	private int m_wheelID;
	private int m_symbolPlace;
	private int m_symbolID;

	//delegate
	public delegate void PlayFinishedCallBack(int wheelID, int symbolPlace, int symbolID);
	public PlayFinishedCallBack FinishCallBackEvent;
	public delegate void FallSound();
	public FallSound PandaFallSoundEvent;
	public delegate void AttackWIldSound();
	public AttackWIldSound AttackWIldSoundEvent;
	public void Play(int wheelID, int symbolPlace, int symbolID)
	{
		// The coroutine only reads the stored fields after its waits, so it is safe to assign them
		// after starting it.
		StartCoroutine("playAni");
		
		// symbolID is 1-based: symbol 1 selects sprite 0.
		int spriteIndex = symbolID-1;
		m_SpriteChange.ChangeSprite(spriteIndex);
		
		m_wheelID = wheelID;
		m_symbolPlace = symbolPlace;
		m_symbolID = symbolID;
	}

	IEnumerator playAni()
	{
		if (m_LeafAnimation!=null)
		{
		m_LeafAnimation.SetActive(true);
		m_LeafAnimation.GetComponent<Animation>().Rewind();
		m_LeafAnimation.GetComponent<Animation>().enabled = true;
		m_LeafAnimation.GetComponent<Animation>().Play();
		}

		// Leaves play 0.7 seconds ahead of the panda and wild, and the callback follows 1 second
		// later.
		yield return new WaitForSeconds(0.7f);

		if (m_PandaAnimation!=null)
		{
			m_PandaAnimation.SetActive(true);
			m_PandaAnimation.GetComponent<Animation>().Rewind();
			m_PandaAnimation.GetComponent<Animation>().enabled = true;
			m_PandaAnimation.GetComponent<Animation>().Play();
			// The fall sound fires only when a panda animation is assigned.
			FailSound();
		}

		if (m_WildAnimation!=null)
		{
		m_WildAnimation.SetActive(true);
		m_WildAnimation.GetComponent<Animation>().Rewind();
		m_WildAnimation.GetComponent<Animation>().enabled = true;
		m_WildAnimation.GetComponent<Animation>().Play();
		}

		yield return new WaitForSeconds(1f);

		if (FinishCallBackEvent!=null)
		{
			FinishCallBackEvent(m_wheelID, m_symbolPlace, m_symbolID);
		}
		
	}

	public void CloseAll()
	{
		if (m_PandaAnimation!=null)
		{
		m_PandaAnimation.SetActive(false);
		m_PandaAnimation.GetComponent<Animation>().enabled = false;
		}

		if (m_LeafAnimation!=null)
		{
		m_LeafAnimation.SetActive(false);
		m_LeafAnimation.GetComponent<Animation>().enabled = false;
		}

		if (m_WildAnimation!=null)
		{
		m_WildAnimation.SetActive(false);
		m_WildAnimation.GetComponent<Animation>().enabled = false;
		}

		// Only the child animations are hidden; the slot object itself is left active so it can
		// play again.
		gameObject.SetActive(true);
	}

	public void FailSound(){
		if(PandaFallSoundEvent!=null){
			PandaFallSoundEvent();
		}
	}

	public void HitSymbolSound(){
		if(AttackWIldSoundEvent!=null){
			AttackWIldSoundEvent();
		}
	}
	void Start()
	{
		CloseAll();
	}
}
