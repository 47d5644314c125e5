/*
 * Drives the jar-choice screen. Awake numbers each jar and links it back; init makes every jar
 * ready and clickable; clickCandyJar disables the other jars and sends the chosen index to
 * CandyShopGameMain. When counts return, setCandyNumAndResult fills every jar, sets lives and
 * reveals the chosen jar; after 0.6 seconds it reveals the rest, and 3 seconds later it calls
 * selectEnd.
 */
using UnityEngine;

/// <summary>
/// Select candy jar set.
/// 
/// </summary>
public class SelectCandyJarSet : MonoBehaviour {

    public CandyBoss m_boss;
	
	public CandyJar[] candyJarList;
	
	//所選擇的所引
	private int m_clickIndex;
	
	//狀態
	private ActiveState m_state;	
	
    //下個狀態
    private ActiveState m_nextState;
	private readonly Timer m_timer    = new Timer();
	private float _fDelay;

	
	private enum ActiveState
	{
		NONE = -1,
		INIT = 0,
		SHOW_SELF,
		SHOW_OTHER,
		SELECT_END,
		
		DELAY = 4
		
	}

	void Awake()
	{
		int index = 0;
		// Indexes follow candyJarList order, so clicked indexes and numList positions line up.
		foreach(CandyJar cj in candyJarList){
			cj.setIndex(index);
			cj.setCandyJaySet(this);	
			index++;
		}		
	}
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(m_state)
		{
			case ActiveState.DELAY:
				// Only DELAY does work each frame; it switches once the timer passes _fDelay.
				if(m_timer.IsAbove(_fDelay))
					switchState(m_nextState);
				break;
		}
	}
	
	private void switchState(ActiveState state){
		m_state = state;
		
		switch(m_state)
		{
			case ActiveState.SHOW_OTHER:
				int index = 0;
				foreach(CandyJar cj in candyJarList){
					if(index != m_clickIndex)
						cj.openShowDrakScore();
					index++;
				}
				Delay( 3.0f, ActiveState.SELECT_END);
				break;
			
			case ActiveState.SELECT_END:
				CandyShopGameMain.Instance.selectEnd();				
				break;
					
		}
	}
    private void Delay(float fTime, ActiveState nNextState)
    {
        m_nextState = nNextState;
        _fDelay = fTime;
		m_timer.Reset();
		// The state stays DELAY until Update sees that the timer has passed.
		m_state = ActiveState.DELAY;
    }
	
	public void init(){
		foreach(CandyJar cj in candyJarList){
			cj.showReady();
			cj.setClickEnable(true);	
		}
        m_boss.setNormalState();
		m_state = ActiveState.INIT;
	}
	
	public void setCandyNumAndResult(int iSelfSelectNum, int[] numList){
		//設定票數
		int i=0;
		for(i=0;i<candyJarList.Length;i++){
			// numList needs at least one entry per jar.
			candyJarList[i].setScore( numList[i] );
		}
		//註冊生命數
		CandyShopGameMain.Instance._life.SetLife(iSelfSelectNum);
		//顯示選到
		candyJarList[m_clickIndex].openShowScore();
		//改變狀態
		m_state = ActiveState.SHOW_SELF;
		AudioManager.Instance.PlaySound((int)CandyShopGameMain.GameSound.SELECT_CANDY);
 

        m_boss.setGoodState();

		Delay(0.6f, ActiveState.SHOW_OTHER);        
	}
	
	public void clickCandyJar(int clickIndex){
		
		int i=0;
		
		//處理要顯示的罐子
		m_clickIndex = clickIndex;

		//關閉按鈕的功能
		for(i=0;i<candyJarList.Length;i++){
			// The chosen jar stays clickable while every other jar is disabled.
			if(m_clickIndex != i)
				candyJarList[i].setClickEnable(false);
		}
		
		//通知中央
		CandyShopGameMain.Instance.sendData(m_clickIndex);
	}
}
