/*
 * Shows one shared-luck entry as a row in a list. Init stores a copy of the display data and fills
 * the labels according to the app mode and the coupon type. It then places the earn label to the
 * right of the provider text and hooks the button to the ActivityListUI singleton. When the player
 * collects, the caller shows the loading marker with SetCollectLoadingShow and passes the outcome
 * to SetCollectResult. Update picks up that outcome on the next frame and shows either the
 * collected amount or an expired notice. OnDestroy destroys the user and coupon textures.
 */
using UnityEngine;
using System.Collections;
using System;

public class ActivityListItem : UICommonUserListItem
{
    public UILabel m_UpperMessage;
    public UIMultiFont m_ProviderMessage;
    public UILabel m_EarnMessage;
    public UISprite m_FloatMoney;
    public UILabel m_ButtonMoney;
    public UISprite m_ButtonPic;
    public UILabel m_ButtonLabel;
    public UIButton m_Button;
    public NGUISpriteChange m_WinSymbol;

    public UISprite m_PlayerIcon;
    public UILabelPlus m_PlayerName;

    public UISprite m_GettedMoneySymPic;
    public UILabel m_GettedMoneyLabel;

    public GameObject m_LoadingObj;
    public UISlicedSprite m_DarkScreen;

    /// <summary>
    /// The coupon picture flags are driven by setCouponTextureFromFile. The processing flag is true
    /// only while that coroutine runs, and the showed flag is set once a texture has been applied
    /// or the apply step threw.
    /// </summary>
    private bool m_bCouponIsHavePic = false;
    private bool m_bCouponIsProcessingPic = false;
    private bool m_bCouponIsHaveShowedPic = false;
    public UITexture m_CouponPicture;

    private string m_sCouponPicPath = string.Empty;

    /// <summary>
    /// Holds a pending collect result. SetCollectResult sets these two fields, and Update consumes
    /// them once, so the visible change happens on the next frame.
    /// </summary>
    private bool m_bIsCollect = false;
    private bool m_bSuccess = false;
    public SocialDecoratePlayerDecoUI m_playerDecoUI;

    /// <summary>
    /// Set by Init from ActivityDisplayData.MakeCopyOf. OpenFriendInfo reads the friend ID from
    /// here, so it needs Init to have run first.
    /// </summary>
    public ActivityListUI.ActivityDisplayData m_Data = null;

    /// <summary>
    /// Horizontal gap, in local units, that moveButtomLabels adds after the provider text before
    /// placing the next element.
    /// </summary>
    public float m_SpaceAroundMoney = 5f;

    /// <summary>
    /// Registered on m_Button by Init. Forwards this row to ActivityListUI.OnActivityButtonClicked
    /// and does nothing when the singleton is absent.
    /// </summary>
    void clickEventHandler(object sender, System.EventArgs e)
    {
        UIButtonEventSender.OnTriggerArgs oEventArgs = e as UIButtonEventSender.OnTriggerArgs;
        if(ActivityListUI.Instance != null)
            ActivityListUI.Instance.OnActivityButtonClicked(this);
    }

    /// <summary>
    /// 這個函數用來定位旁邊金額
    /// </summary>
    /// <param name="iWinAmountCount">中獎金額</param>
    void moveButtomLabels(int iWinAmountCount)
    {
        // move extra reward/less reward label ( 多 / 少 ) 
        bool isShowFloatMoney = (iWinAmountCount == 0) ? false : true;
        // The layout starts from the provider label's local position. Only x is advanced, and y
        // and z are kept.
        Vector3 vAddLocalPos = m_ProviderMessage.transform.localPosition;
        Vector2 vFloatMoenyLocalSize;
		
		UILabelPlus tempMoment;
		float iNameLength = 0;
		int iExLength = 0;

        m_FloatMoney.gameObject.SetActiveRecursively(isShowFloatMoney);
		// The text length is used only by the fallback width estimate below.
		iExLength = m_ProviderMessage.label.GetComponent<UILabelPlus>().text.Length;
		tempMoment = m_ProviderMessage.label.GetComponent<UILabelPlus>();

		if(tempMoment != null)
		{
			// The real rendered width is the label's local size times its x-scale.
			iNameLength = tempMoment.localSize.x * tempMoment.transform.localScale.x; 
		}
		else
		{
			// Fallback estimate is 13 units per character, plus 35 with the float sprite or 25
			// without, plus 5. Example: 10 characters with the sprite gives 130 + 35 + 5 = 170.
			iNameLength = iExLength * 13;
	        if (!isShowFloatMoney)
	        {
	            iNameLength += 25;
	        }
	        else
	        {
	            iNameLength += 35;
	        }

			iNameLength += 5;
		}

        // The sprite is centred half its own width past the text and gap, then x moves to its
        // right edge. Example: text 170, gap 5, sprite 40 wide puts the centre at +195 and the
        // earn label at +215.
        if (m_FloatMoney.gameObject.activeSelf)
        {
            vFloatMoenyLocalSize = BaseFunc.CalcWidgetSize(m_FloatMoney);
            vAddLocalPos.x += iNameLength + m_SpaceAroundMoney + vFloatMoenyLocalSize.x / 2.0f;
            m_FloatMoney.transform.localPosition = vAddLocalPos;
            vAddLocalPos.x += vFloatMoenyLocalSize.x / 2.0f;
        }
        else 
        {
            // Without the sprite, the earn label goes 10 units past the text and gap.
            vAddLocalPos.x += iNameLength + m_SpaceAroundMoney + 10;
        }

        // The earn label keeps its own y but takes the advanced x and the provider's z.
        m_EarnMessage.transform.localPosition = new Vector3(vAddLocalPos.x, m_EarnMessage.transform.localPosition.y, vAddLocalPos.z);
    }

    public void Init(ActivityListUI.ActivityDisplayData data)
    {
        // Names longer than LobbyHost.iMaxShowNameInSoCial are cut to that many characters and get
        // "..." appended. For example, a limit of 10 turns a 14-character name into its first 10
        // characters plus "...".
        string sValidated = data.m_Supplier;

        if (sValidated.Length > LobbyHost.iMaxShowNameInSoCial)
        {
            sValidated = sValidated.Substring(0, LobbyHost.iMaxShowNameInSoCial) + "...";
        }
        
        m_Data = null;
		// The rest of Init reads and even modifies the passed-in data, not m_Data. The exceptions
		// are the picture, the coupon sprite and the coupon ID, which use or set m_Data.
		m_Data = ActivityListUI.ActivityDisplayData.MakeCopyOf(data);

        // SetUserPic comes from UICommonUserListItem; the picture is keyed by the Facebook ID.
        SetUserPic(m_Data.m_strFbID, false, true);

        ChangeCouponPicture(m_Data.m_SymbolType);

        // Apple view mode shows fixed English text instead of the localized clicker message.
        if (GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW)
        {
            m_UpperMessage.text = "Achievement";
        }
        else
        {
            string sFirst5Format = MultLang.GetText(Txt.First_5_Clickers_Get_Coins);
            Debug.Log("sFirst5Format: " + sFirst5Format, Debug.PrintLevel.all);
            // The localized format string receives the total clicker count as {0}.
            MultLang.SetLabel(m_UpperMessage, string.Format(sFirst5Format, data.m_TotalClickers));
            MultLang.SetWidgetSize(m_UpperMessage, MultLangSet._Lobby, MultLang.WidgetType.Label, 61);
        }

        if(m_PlayerName != null)
            m_PlayerName.text = sValidated;
        
        // For a level-up coupon, the caller's m_EarnAmount is set to 0. Because of this, the
        // moveButtomLabels call at the end hides the float money sprite. The provider label shows
        // the level-up text, and the earn label shows the target level wrapped in colour tags.
        if (data.m_iType == (int)CouponInfo.CouponType.Levelup)
        {
            data.m_EarnAmount = 0;
            var uiFont = m_ProviderMessage.label.GetComponent<UILabelPlus>();
            MultLang.SetLabel(uiFont, MultLang.GetText(Txt.Level_Up_To));

            m_EarnMessage.text = string.Format("[ffff00]  {0}  [ffffff]!!!", data.iLevelUpTo);
            m_EarnMessage.transform.localScale = Vector3.one;
        }

        else
        {
            m_ProviderMessage.text = sValidated;

            UILabelPlus Supplier = m_ProviderMessage.label.GetComponent<UILabelPlus>();
            // When the rendered name is wider than LobbyHost.iNamePrintSizeLimit, the loop keeps
            // shortening it. Each pass drops one more character from a start of
            // iMaxShowNameInSoCial, capped at the name length, and re-renders the name followed by
            // "... " and the localized "won" text.
            if (Supplier != null && Supplier.relativeSize.x > LobbyHost.iNamePrintSizeLimit)
            {
                Debug.Log(" Share Luck Active Item Name Field( " + sValidated + ")Size:(" + Supplier.relativeSize.x, Debug.PrintLevel.all);
                int _temp = LobbyHost.iMaxShowNameInSoCial;
                while (Supplier.relativeSize.x > LobbyHost.iNamePrintSizeLimit)
                {
                    _temp--;
                    if( _temp > sValidated.Length)
                        _temp = sValidated.Length;
                    MultLang.SetLabel(Supplier, sValidated.Substring(0, _temp) + "... " + MultLang.GetText(Txt.won));
                }
            }
            else
                MultLang.SetLabel(Supplier, MultLang.GetText(Txt.won_the));

            // The N0 format adds thousands separators and no decimals. For example, in an English
            // culture 1000000 becomes "1,000,000".
            m_EarnMessage.text = data.m_EarnAmount.ToString("N0");
        }

        if (GameData.Instance.m_APP_MODE == GameData.APP_MODE.APPLE_VIEW)
        {
            // Apple view hides the money label and picture and shows a centred "OK" on the button.
            m_ButtonMoney.enabled = false;
            m_ButtonPic.enabled = false;
            m_ButtonLabel.text = "OK";
            m_ButtonLabel.transform.localPosition = Vector3.zero;
            m_ButtonLabel.transform.localScale = new Vector3(50f, 50f, 1f);
        }
        else
        {
            m_ButtonMoney.text = string.Format("{0}", data.m_MoneyToGet);
            m_GettedMoneyLabel.text = string.Format("{0}", data.m_MoneyToGet);
        }
        

        // The collected-amount widgets, loading marker and dark overlay start hidden. The collect
        // flow reveals them later.
        m_GettedMoneyLabel.gameObject.SetActive(false);
        m_GettedMoneySymPic.gameObject.SetActive(false);

        m_LoadingObj.SetActive(false);
        m_DarkScreen.gameObject.SetActive(false);

        // AddHandlerToEventButton comes from the base class. It wires m_Button to
        // clickEventHandler.
        AddHandlerToEventButton(m_Button.gameObject, clickEventHandler);

        m_Data.m_strCouponID = data.m_strCouponID;
        // Receives the amount as modified above, so a level-up row always passes 0 here.
        moveButtomLabels((int)data.m_EarnAmount);

        // 玩家裝飾
        if (m_playerDecoUI != null && data.m_iDecoAmount > 0)
        {
            // Decorations are applied only when the data carries a positive decoration amount.
            m_playerDecoUI.SetPlayerDecorateInfo(data.m_iDecoAmount, false);
        }
    }

    /// <summary>
    /// Greys out the button through BaseFunc first, then hides its object completely.
    /// </summary>
    public void DisableButton()
    {
        BaseFunc.SetButtonEnble(m_Button, false, 0.15f);
        m_Button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reveals the collected amount label and its symbol. The amount text was already written in
    /// Init.
    /// </summary>
    public void SetCollectSuccess()
    {
        m_GettedMoneyLabel.gameObject.SetActive(true);
        m_GettedMoneySymPic.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reuses the money label for the localized Expired text and hides the coin symbol.
    /// </summary>
    public void SetCollectExpire()
    {
        m_GettedMoneySymPic.gameObject.SetActive(false);
        m_GettedMoneyLabel.gameObject.SetActive(true);
        MultLang.SetLabel(m_GettedMoneyLabel, Txt.Expired);
        m_GettedMoneyLabel.color = new Color(0, 208, 255);
        Vector3 _tempLocalPos = m_GettedMoneyLabel.transform.localPosition;

    }
    #region Unity Function

    /// <summary>
    /// Runs a hand-built ActivityDisplayData through Init. Fields not set here keep their defaults.
    /// </summary>
    void test()
    {
        ActivityListUI.ActivityDisplayData kTest = new ActivityListUI.ActivityDisplayData();

        kTest.m_TotalClickers = 5;
        kTest.m_Supplier = "Felix the Cat";
        kTest.m_EarnAmount = 1000000;
        kTest.m_MoneyToGet = 3000;
        kTest.m_CanClick = true;

        Init(kTest);
    }

    // Update is called once per frame
    void Update () 
    {
        // UpdatePic comes from the base class and runs every frame before the collect check.
        UpdatePic();

        if (m_bIsCollect)
        {
            // The flag is cleared first so the result below is applied only once. The loading
            // marker is replaced by the dark overlay in both outcomes.
            m_bIsCollect = false;

            m_LoadingObj.SetActive(false);
            m_DarkScreen.gameObject.SetActive(true);

            if (m_bSuccess)
            {
                SetCollectSuccess();

                // A successful collect also reports one share to KnockSys.
                KnockSys.Instance.Share_50Times_And_GetShare_10Times(KnockSys.TYPE.SHARE_LUCKLY, 1);
            }
            else
            {
                SetCollectExpire();
            }
        }
    }
    #endregion

    #region Method

    public void SetCollectLoadingShow(bool bIsShow)
    {
        m_LoadingObj.SetActive(bIsShow);
    }

    /// <summary>
    /// Only records the outcome; Update applies it on the following frame.
    /// </summary>
    public void SetCollectResult(bool bIsSuccess)
    {
        m_bIsCollect = true;
        m_bSuccess = bIsSuccess;
    }
    #endregion
    
    
    #region Coupon Symbol's Operator

    public void ChangeCouponPicture(CouponInfo.CouponType type)
    {
        Debug.Log("ChangeCouponPicture( " + type.ToString() + " )", Debug.PrintLevel.all);
        // The coupon type's integer value is used as the sprite index in m_WinSymbol.
        m_WinSymbol.ChangeSprite((int)type);
    }

    /// <summary>
    /// Coroutine that downloads a picture through WWW and applies it to m_CouponPicture, bracketed
    /// by m_bCouponIsProcessingPic.
    /// </summary>
    IEnumerator setCouponTextureFromFile(string picURL)
    {
        m_bCouponIsProcessingPic = true;

        bool fileExists = true;

        if (fileExists)
        {
            WWW Pic = null;
            Pic = new WWW(picURL);
            yield return Pic;

            try
            {
                if (Pic != null && Pic.texture != null && Pic.error == null)
                {
                    // The texture being replaced is destroyed after the swap so it is not left
                    // behind.
                    Texture tmp = m_CouponPicture.mainTexture;
                    m_CouponPicture.mainTexture = Pic.texture;
                    UnityEngine.Object.DestroyImmediate(tmp);
                    // Switches the widget to the unlit transparent shader so the downloaded image
                    // renders with alpha.
                    m_CouponPicture.shader = Shader.Find("Unlit/Transparent Colored");
                    m_bCouponIsHaveShowedPic = true;

                    UnityEngine.Object.DestroyImmediate(Pic.texture, true);
                }
            }
            catch (Exception e)
            {
                Exception err = e;
                // Even when the apply step throws, the picture is marked as shown.
                m_bCouponIsHaveShowedPic = true;

                Debug.LogError(err.Message);
                Debug.LogError(err.StackTrace);
            }

            // WWW 會 leak memory ，清掉。
            Pic.Dispose();
            // The WWW object is disposed on both the success and failure paths before the
            // processing flag is cleared.
            Pic = null;
        }

        m_bCouponIsProcessingPic = false;
    }
    #endregion
    
    #region Player Icon's
    /// <summary>
    /// Asks ActivityListUI to open the info panel for m_Data's friend ID. It needs Init to have set
    /// m_Data.
    /// </summary>
    void OpenFriendInfo()
    {
		if(ActivityListUI.Instance != null)
		{
	        ActivityListUI.Instance.OpenFriendInfo(m_Data.m_strFriendID);
		}
    }
    #endregion

    /// <summary>
    /// Destroys both the user texture and the coupon texture and clears the references, so the
    /// widgets hold no destroyed objects.
    /// </summary>
    void OnDestroy()
    {
        if (m_UserPicture != null && m_UserPicture.mainTexture != null)
        {
			UnityEngine.Object.DestroyImmediate(m_UserPicture.mainTexture);
			m_UserPicture.mainTexture = null;
		}

		if (m_CouponPicture != null && m_CouponPicture.mainTexture != null)
		{
			UnityEngine.Object.DestroyImmediate(m_CouponPicture.mainTexture, true);
			m_CouponPicture.mainTexture = null;
		}
    }
}
