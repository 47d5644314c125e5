/*
 * Runs the level-up popup. Start plays the level-up sound, fills the labels and content boxes from
 * LevelUpCtrl's pending data, resets that data and raises the static open event. Update keeps a
 * named clip looping while the popup is open. Sharing or closing plays a sound and copies the new
 * level and experience values into the displayed fields, refreshing the top bar. It then plays the
 * closing clip and, one second later, hides the system message and raises the static close event.
 * Sharing also sends the coupon id when the data carried one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpMsg : MonoBehaviour {

	public UILabel m_oldLvLabel;
	public UILabel m_newLvLabel;

	// contents
	public LevelUpType m_LevelUpType = LevelUpType.Default ;
	public LevelUpBoxContent m_AwardContent ;
	public LevelUpBoxContent m_MaxBetContent ;
	public LevelUpBoxContent m_SpecialBonusContent ;
	public LevelUpBoxContent m_VPGainedContent ;
	
	// audio
	public AudioSource m_Level_Up_Audio;
	public AudioSource m_CloseUI_Audio;
	public AudioSource m_DoUI_Audio;

	// animations
	public string m_sLoopAnimation = string.Empty ;
	public string m_sClosedAnimation = string.Empty ;
	private Animation m_anime = null ;

	// get class reference
	private GameManager  gameMager = GameManager.Instance;
	private PlayerData    userData = PlayerData.Instance;

	// private variables
	private string m_strCouponID = string.Empty ;

    // 射後不理的 Event Handler
    public static event System.EventHandler s_LevelUpMsgCloseEvent;
    /// <summary>
    /// Both events are static, so handlers stay attached across popup instances until removed.
    /// </summary>
    public static event System.EventHandler s_LevelUpMsgOpenEvent;

	public void SetLvUpdateData( LvUpInfo vLvUpInfo )
	{
		if( vLvUpInfo == null )
		{
			Debug.LogError( "LevelUpMsg SetVipUpdateData vLvUpInfo == " + vLvUpInfo + string.Empty );
			return ;
		}

		try
		{
			Debug.Log("SetLvUpdateData vLvUpInfo: " + vLvUpInfo.ToString() , Debug.PrintLevel.all );

			// setting
			m_strCouponID = vLvUpInfo.m_strCouponID ;
			
			if( m_oldLvLabel != null )
			{
                // Index 0 is shown as the old level and index 1 as the new one. The bet id and
                // special bonus arrays below are read at index 1.
                m_oldLvLabel.text = vLvUpInfo.m_iLVAry[0].ToString();
			}
			
			if( m_newLvLabel != null )
			{
                m_newLvLabel.text = vLvUpInfo.m_iLVAry[1].ToString();
			}

			// Award content
			m_AwardContent.SetKeepNum( vLvUpInfo.m_dLvUpReward , 0 );

			// VP gained content
			m_VPGainedContent.SetKeepNum( "+" + vLvUpInfo.m_iVPReward );

			// 找出最大BetID對應的Bet數值(跟Server原本的Method相同)
            BetInfoData _BetInfo = PlayerData.Instance.m_BetInfoFullList.Find(obj => obj.BetID == vLvUpInfo.m_iMaxBetIDAry[1]);
			// The box shows the bet value of the full-list entry whose BetID equals the new max
			// bet id, with no decimals.
			double _BetValue = _BetInfo.BetValue;

			// Max Bet content
			m_MaxBetContent.SetKeepNum( _BetValue , 0 );

			// Special Bonus
			m_SpecialBonusContent.SetKeepNum( vLvUpInfo.m_dSpeicalBonusAry[1] , 0 );

			LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.AchievedLevel, "Level", vLvUpInfo.m_iLVAry[1]);
			
			// update Cash limit to slot page
			if( gameMager.Status == GameManager.State.MainGame )
			{
				// BetIndexMax is changed only while the game state is MainGame.
				int iLvUpMaxBetServerReadFormatToClient = GameData.Instance.sceneData.CompareMaxBet( vLvUpInfo.m_iMaxBetIDAry[1] , GameData.Instance.sceneData.StartGameServerMaxBetID );
				GameData.Instance.sceneData.BetIndexMax = GameData.Instance.sceneData.BetMaxTransToClientReadFormat( iLvUpMaxBetServerReadFormatToClient );
			}
		}
		catch (System.Exception var_Exception)
		{
			// Any exception above is logged, and the steps after it are skipped, so the popup
			// keeps whatever was filled before it.
			Debug.LogError(var_Exception.StackTrace);
			Debug.LogError(var_Exception.Message);
		}
	}

	public void ShareButton()
	{
		PlaySound( m_DoUI_Audio );

		// Without a coupon id, the share button only closes the popup.
		if( string.IsNullOrEmpty( m_strCouponID ) == false )
		{
			// send if has coupon.
			NetworkConnt.Instance.sendShareLuck( m_strCouponID ) ;
            KnockSys.Instance.Share_50Times_And_GetShare_10Times(1, 0);
		}

		Close();
	}

	public void CloseButton()
	{
		PlaySound( m_CloseUI_Audio );

		Close();
	}

	private void Close()
	{
		// push user data to local.
		UpdateUserDataAndTopbarLvExp();

		if( m_anime != null && string.IsNullOrEmpty( m_sClosedAnimation ) == false ){
			m_anime.Play( m_sClosedAnimation ) ;
		}

		// The delay is a fixed one second and is not tied to the length of the closing clip.
		StartCoroutine( CloseWaitForSec( 1f ) ) ;
	}
	
	private void UpdateUserDataAndTopbarLvExp()
	{
        //更新本機端顯示在有者名字上方的EXP等級資訊(The Server already sets the data, but it's for display on the client)
        userData.m_dCurrentPrevExpMax = userData.m_dPrevExpMax;
        userData.m_dCurrentExpMax = userData.m_dExpMax;
        userData.m_dCurrentNextExpMax = userData.m_dNextExpMax;
        userData.m_iCurrentLvNum = userData.m_iLvNum;

        //更新右上角玩家資料視窗裡的等級UI
		// 更新右上角玩家資料視窗裡的Exp UI
		if( BarManager.Instance != null )
			BarManager.Instance.UpdateMoneyNumbers(true);
		
		// The Current fields were copied first so these refreshes read the new values. LvNumCtrl
		// is given the copied level directly.
		if( ExpBarNumberAnimation.Instance != null ){
            Debug.Log("LevelUpMsg UpdateUserDataAndTopbarLvExp ExpBarNumberAnimation.Instance.setCurrentExpBar()", Debug.PrintLevel.all);
			ExpBarNumberAnimation.Instance.setCurrentExpBar() ;
		}else{
			Debug.LogError( "ExpBarNumberAnimation.Instance == null" );
		}

		// update current lv to ui.
		if( LvNumCtrl.Instance != null ){
            Debug.Log("LevelUpMsg UpdateUserDataAndTopbarLvExp LvNumCtrl.Instance.SetLvNum()", Debug.PrintLevel.all);
			LvNumCtrl.Instance.SetLvNum( userData.m_iCurrentLvNum );
		}else{
			Debug.LogError( "LvNumCtrl.Instance == null" );
		}
	}

	IEnumerator CloseWaitForSec( float fSec )
	{
		yield return new WaitForSeconds( fSec ) ;
		
		SystemMessageControl.SystemMsgHide( false ) ;

        // Raised only after the delay and after SystemMsgHide, so listeners run once the popup has
        // been hidden.
        if (s_LevelUpMsgCloseEvent != null)
        {
            s_LevelUpMsgCloseEvent(this, null);
        }
    }

	public void PlaySound(AudioSource audio)
	{
		// Nothing plays with sound off, and a missing AudioSource is reported only when sound is
		// on.
		if(gameMager.m_bIsSoundOn)
		{
			if(audio != null)
			{
				audio.Play();
			}
			else
				Debug.LogError("no audio reference");
		}
	}
    private void Start()
    {
        PlaySound(m_Level_Up_Audio);
		// The data is read before Reset, so the labels and m_strCouponID keep their values after
		// LevelUpCtrl is cleared.
		SetLvUpdateData( LevelUpCtrl.Instance.LvUpData ) ;
		LevelUpCtrl.Instance.Reset() ;

		m_anime = this.gameObject.GetComponent< Animation >() ;
		Debug.Log( "m_anime: " + m_anime , Debug.PrintLevel.all);

        if (s_LevelUpMsgOpenEvent != null)
        {
            s_LevelUpMsgOpenEvent(this, null);
        }
    }

	
	private void Update () 
	{
		// play animation
		if( m_anime != null &&
			m_anime.isPlaying == false &&
			string.IsNullOrEmpty( m_sLoopAnimation ) == false ){

			// Restarts the loop clip whenever nothing is playing, so a closing clip is not cut
			// off, but the loop resumes if that clip ends before the one-second close.
			m_anime.Play( m_sLoopAnimation ) ;
		}
	}
}
