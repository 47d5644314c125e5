/*
 * Plays the tiny-panda show as either the win or the fail actor. Play closes both actors, stores
 * the outcome and starts the matching actor's run. Both actors share one music callback, which is
 * re-raised as the show sound or the go-home sound depending on the stored outcome.
 */
using UnityEngine;

public class FortunePandaFeatureSmallShow : MonoBehaviour {

	public FortunePandaTinyBearWin m_WinActor;
	public FortunePandaTinyBearFail m_FailActor;
	
	private bool m_bFeaturePlay;

	//delegate
	public delegate void TinyPandaSoundPlay();
	/// <summary>
	/// Optional listeners; each is invoked only when non-null.
	/// </summary>
	public TinyPandaSoundPlay TinyPandaSoundEvent;
	public delegate void TinyPandaBackSoundPlay();
	public TinyPandaBackSoundPlay TinyPandaBackSoundEvent;
	void Start () {
		CloseAllAni();
		m_WinActor.MusicCallBackEvent += PlayWinOrFailSound;
		m_FailActor.MusicCallBackEvent += PlayWinOrFailSound;
		
	}

	void OnDestroy(){
		m_WinActor.MusicCallBackEvent -= PlayWinOrFailSound;
		m_FailActor.MusicCallBackEvent -= PlayWinOrFailSound;
	}
	
	public void Play(bool bHaveFeature)
	{
		CloseAllAni();
		
		m_bFeaturePlay = bHaveFeature;
		
		StartTinyPandaRun();
	}
	
	
	private void StartTinyPandaRun()
	{
		string strPlay = string.Empty;
		
		if (m_bFeaturePlay)
		{
			m_WinActor.PlayRun();
		}
		else
		{
			m_FailActor.PlayRun();
		}
	}
	
	/// <summary>
	/// Both actors call this handler, so the sound chosen depends on m_bFeaturePlay from the last
	/// Play, not on which actor raised the callback. Before any Play it is false, and the back
	/// sound event fires.
	/// </summary>
	public void PlayWinOrFailSound(){
		if (m_bFeaturePlay)
		{
			if(TinyPandaSoundEvent!=null){
				TinyPandaSoundEvent();
			}
		}
		else
		{
			if(TinyPandaBackSoundEvent!=null){
				TinyPandaBackSoundEvent();
			}
		}
	}
	public void CloseAllAni()
	{
		m_WinActor.CloseAll();
		m_FailActor.CloseAll();
	}
}
