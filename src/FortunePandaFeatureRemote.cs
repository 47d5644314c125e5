/*
 * Turns the host's stop-wheel result into the panda feature show. When the payload carries
 * "feature_reels", the first feature_map entry's value grid is parsed into wild placements, and
 * the playAni coroutine starts. With wilds, playAni runs the tiny-panda win, the big-panda run and
 * drops staggered wilds through ShowWild; with none it plays the tiny-panda fail. Each wild slot
 * reports back through FeatureChangeWheel, which asks the host to replace that reel symbol.
 * IsEnding is false from the start of parsing until TheEnd or a parse error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FortunePandaFeatureRemote : FeatureRemote {

//Valiables
	public GameObject m_BlackDock;
	/// <summary>
	/// Flat list of wild slots, indexed as wheel * symbolPlaceMax + place. Its Count is the only
	/// bound PlayFeatureWild checks.
	/// </summary>
	public List<FortunePandaFeatureWild> m_FeatureWildPos;
	
	public float m_BlackShowDuration;
	public float m_RunPandaShowDuration;
	public float m_SmallPandaShowFailDuration;
	public float m_BigPandaFallDuration;
	public float m_BigPandaStartRunTime;
	public float m_BigPandaRunToMiddle;
	
	public FortunePandaFeatureSmallShow m_TinyPanda;
	public GameObject m_BigPanda;

	public FortunePandaSequenceSpinAudio  m_SpinAudio;
	
	public CameraShake m_GameRootShake;
	
	/// <summary>
	/// Each entry is {place j, wheel i + 1, symbolID}, in the order the grid is scanned; ShowWild
	/// consumes them in that order.
	/// </summary>
	private List<int[]> m_iWildPlace;
	private int m_iWildCount;
	private bool m_bIsFeatrue = false;
	public MainGameHostVer2 m_MainGameHostVer2;
	public int wheelMax = 5;					//轉輪最大個數
	public int symbolPlaceMax = 6;				//圖騰排列最大個數
	/// <summary>
	/// Backs IsEnding. It starts false, is cleared when parsing begins, and is set by TheEnd or by
	/// a parse exception.
	/// </summary>
	private bool m_IsEnding;

//Event

	#region Unity Event

	void Start () {

		// Hides the big panda, closes every wild slot and stops the tiny-panda animations before
		// any feature arrives.
		CloseActor ();
		
		//  event regist
		m_MainGameHostVer2.OnShowStopWheelEffectEvent += new MainGameHostVer2.ShowStopWheelEffectDelegate(ReceiveShowStopWheelEffectEvent);
		m_TinyPanda.TinyPandaSoundEvent+=PlayTinyPandaSound;
		m_TinyPanda.TinyPandaBackSoundEvent+=PlayTinyPandaBackSound;
		
		// OnDisable removes these same handlers; new delegates over the same target and method
		// compare equal, so the -= calls match.
		for (int i=0;i<m_FeatureWildPos.Count;i++){
			m_FeatureWildPos[i].FinishCallBackEvent+=new FortunePandaFeatureWild.PlayFinishedCallBack(FeatureChangeWheel);
			m_FeatureWildPos[i].PandaFallSoundEvent+=new FortunePandaFeatureWild.FallSound(PandaFallSound);
			m_FeatureWildPos[i].AttackWIldSoundEvent+=new FortunePandaFeatureWild.AttackWIldSound(PlayAttckSymbolSound);
		}
	}

	private void ReceiveShowStopWheelEffectEvent(System.Collections.IDictionary dataDic)
	{
		// Decrements the host's event counter on every stop-wheel event, whether or not it carries
		// a feature.
		m_MainGameHostVer2.EventCounterMinus();
        if(dataDic.Contains("feature_reels"))
        {
			System.Collections.IDictionary feautureResultDic = (System.Collections.IDictionary)dataDic["feature_reels"];
			if(feautureResultDic != null) {
				
				m_bIsFeatrue=true;
				
				// Only the first feature_map entry is read.
				System.Collections.IList iMap = (System.Collections.IList)feautureResultDic["feature_map"];
				Dictionary<string,object> mapIndex0 = (Dictionary<string,object>)iMap[0];
				System.Collections.IList iXY = (System.Collections.IList)mapIndex0["value"];
				
				MakeFeatureDataMap(iXY);
			}
		}
	}
	
	private void MakeFeatureDataMap(System.Collections.IList dataList)
	{
		// Any cast or conversion failure while parsing lands in the catch. It marks the feature as
		// ending and skips Play, so nothing is shown.
		try {
			m_IsEnding = false;
			if(m_iWildPlace == null) {			    
				m_iWildPlace = new List<int[]>();
			}else{
				m_iWildPlace.Clear();
			}

			m_iWildCount = 0;
			//dataList的第一個參數為轉軸(由左而右，從1開始)
			//dataList的第二個參數為符號的排列 (由下而上，從1開始)
			//最後的int為標示圖騰
			for(int i=0;i<dataList.Count;++i)
			{
                System.Collections.IList ilIndex = (System.Collections.IList)dataList[i];

                for(int j=0;j<ilIndex.Count;++j)
                {
                    // Values outside the Int16 range throw, which is caught below.
                    int iType = System.Convert.ToInt16(ilIndex[j]);

					Debug.Log("= ====== === === = Pride. panda data:("+i+","+j+") ==>"+ iType,Debug.PrintLevel.all);
                    if(iType != -1)
                    {
						m_iWildCount ++;
						// Example: grid [[-1,3],[-1,-1]] yields one entry {1,1,3} from i=0, j=1.
						// PlayFeatureWild later maps it to slot 1*6+1 = 7.
						int[] iGoods = {j,i+1,iType};
						m_iWildPlace.Add(iGoods);
                    }
                }
            }

			// Only logs; Play runs after parsing whether or not any wild was found.
			if(m_iWildCount > 0)
			{
				Debug.Log("= ====== === === =Fail so panda will run back",Debug.PrintLevel.all);
			}
		}
		catch(System.Exception e)
		{
			m_IsEnding = true;
			Debug.LogError(e.ToString());
			return;
		}
		// Reached with zero wilds too, in which case playAni takes the fail branch.
		Play();
	}
	void OnDisable(){
		
		for (int i=0;i<m_FeatureWildPos.Count;i++){
			m_FeatureWildPos[i].FinishCallBackEvent-=new FortunePandaFeatureWild.PlayFinishedCallBack(FeatureChangeWheel);
			m_FeatureWildPos[i].PandaFallSoundEvent-=new FortunePandaFeatureWild.FallSound(PandaFallSound);
			m_FeatureWildPos[i].AttackWIldSoundEvent-=new FortunePandaFeatureWild.AttackWIldSound(PlayAttckSymbolSound);
		}
		
		m_MainGameHostVer2.OnShowStopWheelEffectEvent -= new MainGameHostVer2.ShowStopWheelEffectDelegate(ReceiveShowStopWheelEffectEvent);
		m_TinyPanda.TinyPandaSoundEvent-=PlayTinyPandaSound;
		m_TinyPanda.TinyPandaBackSoundEvent-=PlayTinyPandaBackSound;
	}

	#endregion
	

	#region 音效事件部分
	void PandaFallSound(){
		PlaySound((int)SoundIndex.PandaFall);
	}
	void PlayTinyPandaSound(){
		PlaySound((int)SoundIndex.TinyPandaShow);
	}
	void PlayTinyPandaBackSound(){
		PlaySound((int)SoundIndex.TinyGoHome);
	}
	public void PlayAttckSymbolSound(){
		PlaySound((int)SoundIndex.AttackSymbol);
	}

	#endregion
	private void Play(){
		StartCoroutine("playAni");
	}

	IEnumerator playAni(){
	
		m_BlackDock.SetActive(true);
		// Begin can return the TweenAlpha left by the last fade-out, whose CloseBlack callback
		// would hide the dock at the end of this fade-in. Clearing the callback and receiver
		// prevents that.
		TweenAlpha twaFadeIn =TweenAlpha.Begin(m_BlackDock,0.3f,0.6f);
		twaFadeIn.from 			= 0.1f;
		twaFadeIn.to 			= 0.6f;
		twaFadeIn.callWhenFinished 	= string.Empty;
		twaFadeIn.eventReceiver 	= null;
	
		yield return new WaitForSeconds(m_BlackShowDuration);

		// The win timeline waits m_BigPandaStartRunTime, m_BigPandaRunToMiddle,
		// m_RunPandaShowDuration and m_BigPandaFallDuration in turn after the dock delay.
		if(m_iWildCount > 0)
		{	// show win
			m_TinyPanda.Play(true);
			
			yield return new WaitForSeconds(m_BigPandaStartRunTime);
			m_BigPanda.gameObject.SetActive(true);
			PlaySound((int)SoundIndex.FatPandaRun);
			
			yield return new WaitForSeconds(m_BigPandaRunToMiddle);
			// ShowWild runs alongside this coroutine and is not awaited; the remaining waits
			// continue regardless of how many wilds are still dropping.
			StartCoroutine("ShowWild");
			PlayMusic((int)BGMIndex.FatFallBGM);
			yield return new WaitForSeconds(m_RunPandaShowDuration);
			m_BigPanda.gameObject.SetActive(false);
			
			m_GameRootShake.ResetToEnd();
			
			StopMainMusic();
			yield return new WaitForSeconds(m_BigPandaFallDuration);

			m_GameRootShake.ResetToEnd();
			
			// Closes every wild slot's animations once the fall wait has passed.
			InitBigPanda();
		}
		else
		{	// show fail
			m_TinyPanda.Play(false);
			yield return new WaitForSeconds(m_SmallPandaShowFailDuration);
		}
		
		// The fade-out's finish calls CloseBlack on this object to deactivate the dock. TheEnd
		// runs at once, without waiting for the fade.
		TweenAlpha twaFadeOut =TweenAlpha.Begin(m_BlackDock,0.3f,0f);
		twaFadeOut.callWhenFinished 	= "CloseBlack";
		twaFadeOut.eventReceiver 		= gameObject;

		TheEnd();
	}

	void CloseBlack()
	{
		m_BlackDock.SetActive(false);
	}

	/// <summary>
	/// Sets IsEnding, which the host reads through the override below, then closes the actors and
	/// stops the music.
	/// </summary>
	private void TheEnd()
	{
		m_iWildCount = 0;
		
		m_IsEnding = true;
		
		CloseActor();
		StopMusic();
	}

	private void CloseActor()
	{
		m_BigPanda.gameObject.SetActive(false);
		InitBigPanda();
		m_TinyPanda.CloseAllAni();
	}
	
	
	/// <summary>
	/// Example: wheel 2, place 3 gives slot 2*6+3 = 15, played only if the list has more than 15
	/// entries. Only the upper bound is checked.
	/// </summary>
	private void PlayFeatureWild(int wheelIndex, int symbolPlace, int symbolID){
		
		//檢查是否顯示的符號index越界，轉輪最大上限為5，符號之間為6格
		if ((wheelIndex*symbolPlaceMax + symbolPlace) >= m_FeatureWildPos.Count)
		{
			Debug.LogError("Out of range");
			return;
		}		
		Debug.Log("= ====== === === = Pride. PlayFeatureWild panda symbolPlace:("+wheelIndex+","+symbolPlace+") ==>"+symbolID,Debug.PrintLevel.all);
		m_FeatureWildPos[wheelIndex*symbolPlaceMax + symbolPlace].Play(wheelIndex, symbolPlace, symbolID);
	}
	
	/// <summary>
	/// Called by a wild slot when its animation finishes.
	/// </summary>
	private void FeatureChangeWheel(int wheelIndex, int symbolPlace, int symbolID)
	{
		// Example: place 1 becomes index 4, and place 5 becomes index 0.
		int transPlace = 5-symbolPlace;
		Debug.Log("= ====== === === = Pride. FeatureChangeWheel wheelIndex:("+wheelIndex+"),symbolPlace("+transPlace+") ==>"+symbolID,Debug.PrintLevel.all);
		//替換轉輪圖騰的參數是index，需要做轉換
		m_MainGameHostVer2.FeatureGameChangeSymbolByIndex(wheelIndex, transPlace, symbolID);
	}
	
	private void InitBigPanda()
	{
		for(int i=0;i<m_FeatureWildPos.Count;i++)
		{
			m_FeatureWildPos[i].CloseAll();
		}
	}

	#region 	Function - Test
	private void TestPlay()
	{
		PlayFeatureWild(0,1,1);
		PlayFeatureWild(1,2,1);
		PlayFeatureWild(2,3,1);
		PlayFeatureWild(3,4,1);
		PlayFeatureWild(4,1,1);
	}
	#endregion
	/// <summary>
	/// Plays the recorded wilds one by one, half a second apart. It ends immediately if nothing was
	/// parsed.
	/// </summary>
	IEnumerator ShowWild()
	{
		if(m_iWildPlace == null || m_iWildPlace.Count == 0)
			yield break;
			
		for(int i=0;i<m_iWildPlace.Count;++i)
		{
			PlayFeatureWild(m_iWildPlace[i][0],m_iWildPlace[i][1],m_iWildPlace[i][2]);
			yield return new WaitForSeconds(0.5f);
		}
	}
	
    /// <summary>
    /// These audio helpers do nothing when no AudioManager instance exists.
    /// </summary>
    void PlaySound(int index) {
        if (AudioManager.Instance) {
            AudioManager.Instance.PlaySound(index);
        }
    }
    void StopSound(int index) {
        if (AudioManager.Instance) {
            AudioManager.Instance.StopSound(index);
        }
    }
    /// <summary>
    /// Selects the music track first, then starts playback.
    /// </summary>
    void PlayMusic(int index) {
        if (AudioManager.Instance) {
                AudioManager.Instance.SetMusicState(index);
                AudioManager.Instance.PlayMusic();
        }
    }
    void StopMusic() {
        if (AudioManager.Instance) {
            AudioManager.Instance.StopMusic();
        }
    }
	   /// <summary>
	   /// Stops track 0 of the spin audio, and returns early if that component is not assigned.
	   /// </summary>
	   void StopMainMusic() {
       
       if ( m_SpinAudio== null) return;
       	
       	m_SpinAudio.StopAudioNO(0);
       
    }
	
	#region 水晶球使用
	public override void PlayShowTimeByResult (int[,] iFeatureResultAry, int[] iResultAry)
	{
	}
	

	#endregion
	
	#region 功能九宮格使用
	/// <summary>
	/// These feature-grid overrides only log a warning.
	/// </summary>
	public override void StartFeature ()
	{
		Debug.LogWarning("PandaFeature StartFeature");
	}

	public override void PlayPrepare ()
	{
		Debug.LogWarning("PandaFeature PlayPrepare");
	}

	public override void PlayEnding ()
	{
		Debug.LogWarning("PandaFeature PlayEnding");
	}

	public override bool IsEnding {
		get {
			return m_IsEnding;
		}
	}

	/// <summary>
	/// Fixed answers to the host: the result is never changed but is always checked.
	/// </summary>
	public override bool NeedChangeResult {
		get {
			return false;
		}
	}

	public override bool NeedCheckResult {
		get {
			return true;
		}
	}
	
	#endregion

	/// <summary>
	/// Sound and music indices passed to AudioManager as ints.
	/// </summary>
	private enum SoundIndex {
			TinyPandaShow = 7,
			TinyGoHome = 8,
			FatPandaRun = 9,
			PandaFall = 10,
			AttackSymbol = 11
	};
	private enum BGMIndex {
		FatFallBGM = 2
	};
}
