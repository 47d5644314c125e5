/*
 * Presents the login choice dialog, a Msg2ButtonHandler with buttons for guest, Facebook, Twitter,
 * WeChat and the account login panel. Each reconnecting button handler plays the button sound and
 * closes the dialog, then calls NetworkForDisconnect.DoReconnt with its own LoginType. Start fills
 * the localized texts and slides the Facebook and Twitter icons to their buttons' left edges.
 * Update re-applies the Twitter button's enabled state every frame from AnnounceCtrl's flag.
 */
using UnityEngine;

public class GuestOrFacebookButtonHandler : Msg2ButtonHandler {

	//-----------------------------------
	// Ref
	//-----------------------------------
	public UISprite m_FBIcon;
	public UIButton m_TwitterButton;
	public UISprite m_TwitterButtonBG;
    public UISprite m_TwitterIcon;
    public UILabelPlus m_TwitterLabel;
    public UIButton m_WeChatButton;
	//-----------------------------------
	// public function
	//-----------------------------------
	public void PushIGSIDBtnUIEvent()
	{
		// Opens the account login panel instead of reconnecting. When LoginMsg has no instance,
		// only the dialog closes.
		Debug.Log( "PushIGSIDBtnUIEvent" , Debug.PrintLevel.all );
		
		// Audio
		PlayBtnSound();
		
		if(LoginMsg.Instance != null)
		{
			LoginMsg.Instance.ShowLoginPanel();
		
		}
		
		// close
		CloseEvent();
	}

	public void PushTwitterBtnUIEvent()
	{
		// While AnnounceCtrl's flag is off the click is dropped entirely, so no sound plays and
		// the dialog stays open.
		if (!AnnounceCtrl.Instance.m_bIsTwitterEnable)
			return;

	    Debug.Log("PushOKBtnUIEvent", Debug.PrintLevel.all);

	    // Audio
	    PlayBtnSound();
        // close
        CloseEvent();

	    // The dialog is closed before the reconnect starts, and each reconnecting handler here
	    // keeps that order.
	    NetworkForDisconnect.DoReconnt(LoginType.TWITTERIDLogin);
	}

    public void PushWeChatBtnUIEvent()
    {
        Debug.Log("PushWeChatBtnUIEvent", Debug.PrintLevel.all);

        // Audio
        PlayBtnSound();
        // close
        CloseEvent();

        NetworkForDisconnect.DoReconnt(LoginType.WECHATLogin);
    }

	public void PushOKBtnUIEvent()
	{
		Debug.Log( "PushOKBtnUIEvent" , Debug.PrintLevel.all );
		
		// Audio
		PlayBtnSound();
		// close
		CloseEvent();
           
		
		// The OK button gets the connect text in Start and starts the Facebook login.
		NetworkForDisconnect.DoReconnt(  LoginType.FacebookLogin );

	}

	public void PushNOBtnUIEvent()
	{
		
		Debug.Log( "PushNOBtnUIEvent" , Debug.PrintLevel.all );
		
		// Audio
		PlayBtnSound();
        // close
        CloseEvent();

		// The NO button gets the guest text in Start.
		NetworkForDisconnect.DoReconnt(  LoginType.GuestLogin );

    }

	public void ClickCloseButton()
	{		
		PlayBtnSound();
        // close
        CloseEvent();

		// Closing does not cancel the choice: it reconnects with FBIDLogin, which is a different
		// type from the one the OK button passes.
		NetworkForDisconnect.DoReconnt(  LoginType.FBIDLogin );
	}

	private void Start()
	{

		// A pending reset deletes the stored login record once, then lowers the flag so later
		// openings of the dialog keep the data.
		if( NetworkConnt.Instance.m_bIsShouldResetUserLocalDataForLogin == true ){
			LoginData.Instance.DeleteUserDataRecord() ;
			NetworkConnt.Instance.m_bIsShouldResetUserLocalDataForLogin = false ;
		}
		
		// In the icon placement below, the icon's x sits half of this width in from the button's
		// left edge, minus 10.
		m_fBtnTextExtendWidth = 102f ;	// this variable this used to place the FB icon position base on its left side.


		SetNOButtonText( MultLang.GetText( Txt.GUEST ) , false );

		SetOKButtonText(MultLang.GetText(Txt.CONNECT), false);
		// twitter
		MultLang.SetLabel(m_TwitterLabel, Txt.CONNECT);
		MultLang.SetWidgetSize(m_TwitterLabel, MultLangSet._Lobby, MultLang.WidgetType.Label, 50);

		SetTopicText( MultLang.GetText( Txt.Login_Error ) , false );
		SetContent( MultLang.GetText( Txt.Login_With_Facebook_Account_Or_Play_As_A_Guest  ) , false , true , false );
		// set width for multi-language
		if( m_ContentText != null )
		SetWidgetSizeForMutiLanguageTxt( m_ContentText , MultLangSet._Lobby , Txt.Login_With_Facebook_Account_Or_Play_As_A_Guest );

		// The topic label is shown and the reward label is hidden, since this dialog has no
		// reward.
		if( m_TopicText != null ) m_TopicText.gameObject.SetActive( true );
		if( m_RewardText != null) m_RewardText.gameObject.SetActive( false );

		// m_OKButtonBG is read without a check, so it must be assigned whenever m_FBIcon is.
		if( m_FBIcon != null ) {

			// 把 FBIcon 放置到 Button左側
			float fOKBtnLeftSideX = m_OKButtonBG.transform.localPosition.x - ( m_OKButtonBG.transform.localScale.x / 2f ) ;
			Debug.Log ( "m_OKButtonBG.transform.localPosition.x: " + m_OKButtonBG.transform.localPosition.x , Debug.PrintLevel.all );
			Debug.Log ( "m_OKButtonBG.transform.localScale.x: " + m_OKButtonBG.transform.localScale.x , Debug.PrintLevel.all );
			Debug.Log ( "fOKBtnLeftSideX: " + fOKBtnLeftSideX , Debug.PrintLevel.all );

			Vector3 v3 = m_FBIcon.transform.localPosition ;
            // The left edge is the centre x minus half the x scale. With the background at x 0 and
            // scale 300, the edge is -150 and the icon lands at -150 + 51 - 10 = -109. The y and z
            // values are kept.
            m_FBIcon.transform.localPosition = new Vector3 ( fOKBtnLeftSideX + ( m_fBtnTextExtendWidth / 2f ) - 10f , v3.y , v3.z )  ;
			Debug.Log ( "m_FBIcon.transform.localPosition.x: " + m_FBIcon.transform.localPosition.x , Debug.PrintLevel.all );
		}

        // twitter
        if (m_TwitterIcon != null)
        {
            // The Twitter icon uses the same placement against its own background, so
            // m_TwitterButtonBG must be assigned whenever m_TwitterIcon is.
            float fOKBtnLeftSideX = m_TwitterButtonBG.transform.localPosition.x - (m_TwitterButtonBG.transform.localScale.x / 2f);
            Debug.Log("m_TwitterButtonBG.transform.localPosition.x: " + m_TwitterButtonBG.transform.localPosition.x, Debug.PrintLevel.all);
            Debug.Log("m_TwitterButtonBG.transform.localScale.x: " + m_TwitterButtonBG.transform.localScale.x, Debug.PrintLevel.all);
            Debug.Log("fOKBtnLeftSideX: " + fOKBtnLeftSideX, Debug.PrintLevel.all);

            Vector3 v3 = m_TwitterIcon.transform.localPosition;
            m_TwitterIcon.transform.localPosition = new Vector3(fOKBtnLeftSideX + (m_fBtnTextExtendWidth / 2f) - 10f, v3.y, v3.z);
            Debug.Log("m_TwitterIcon.transform.localPosition.x: " + m_TwitterIcon.transform.localPosition.x, Debug.PrintLevel.all);
        }
    }

    private void Update()
    {
        if (m_TwitterButton != null)
        {
            // Runs every frame so the button tracks the flag while the dialog is open.
            BaseFunc.SetButtonEnble(m_TwitterButton, AnnounceCtrl.Instance.m_bIsTwitterEnable, 0.15f);
        }
    }
}
