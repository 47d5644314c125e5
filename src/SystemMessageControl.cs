/*
 * Builds and tears down modal popups for a Unity UI. Most MsgKind values map by position to a
 * prefab under the Resources folder "SystemMsg/", which is instantiated under a parent object,
 * filled with data through components on the prefab, and optionally tweened in. The newest popup
 * is kept in the static MsgGameObject, and popups from CreateMsg and CreateRankMsg are also pushed
 * on MsgGameObjectStack. One shared dark blocker in m_BlackBlockGo backs them. Callers open popups
 * through the public Show methods and close them with SystemMsgHide, which destroys the top popup,
 * restores the one beneath it and decides whether the blocker goes too. A network error hint is
 * kept apart from all of this in its own field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All state is static, so every popup opened anywhere in the program shares the same current
/// popup, stack and blocker.
/// </summary>
public class SystemMessageControl {
  /// <summary>
  /// Newest popup, or null when none is open. Create2BtnMsg, CreateWelcomeMsg, CreateTourMsg,
  /// CreateNewMachineMsg and CreateFlashSalePage do nothing while it is set. CreateMsg and
  /// CreateRankMsg always overwrite it and push the new popup on the stack.
  /// </summary>
  public static GameObject MsgGameObject;
  /// <summary>
  /// Fallback product data that ShowRotaryWheel uses when it is called without its own.
  /// </summary>
  public static GetProductData RotaryWheelData;
  /// <summary>
  /// Resources folder prefix joined with a MsgPrefabAry entry, for example "SystemMsg/" +
  /// "TextMsg".
  /// </summary>
  private static string   MsgRootPath = "SystemMsg/";
  private static string   GameIconPath = "GameIcon/";
  /// <summary>
  /// Shared dark blocker. At most one exists because AddBlackBlock only instantiates while this is
  /// null, and SystemMsgHide and SystemMsgBlackHide reset the field after destroying it.
  /// </summary>
  public static GameObject m_BlackBlockGo;
  /// <summary>
  /// Resources path of the blocker prefab, loaded from the Resources root rather than from
  /// MsgRootPath.
  /// </summary>
  private static string   BlackBlockPrefab = "DarkScreenBlocker";

  /// <summary>
  /// Set to true by CreateMsg for a CheckDeleteAssetBundleMsg created with promo data; nothing in
  /// this class sets it back to false.
  /// </summary>
  public static bool IsCheckDeleteMsgShow = false;

  /// <summary>
  /// Stored only: nothing in this class reads the orientation, so the property just passes the
  /// value through.
  /// </summary>
  private static OrientationType m_orientationType = OrientationType.SENSOR_LANDSCAPE;
  public static OrientationType OrientationTypeValue{
    get { return m_orientationType; }
    set { m_orientationType = value; }
  }

  public enum OrientationType
  {
    SENSOR_LANDSCAPE = 0,
    SENSOR_PORTRAIT,
    USER,
    SENSOR,
    LANDSCAPE,
    PORTRAIT,
    REVERSE_LANDSCAPE,
    REVERSE_PORTRAIT,
    FULL_SENSOR,
    BEHIND,
    NOSENSOR,
    UNSPECIFIED
  };

  /// <summary>
  /// Each member's position is its index into MsgPrefabAry, so members must stay in the same order
  /// as that array, and a new kind needs its prefab name at the same position. NON is last and has
  /// no array entry, so using it as an index throws IndexOutOfRangeException.
  /// </summary>
  public enum MsgKind {
    BuyCoinsMsg, 
    WelcomeMsg,
    NewPlayerCoinsMsg,
    NewsMsg,
    StringMsg,
    MONA_StringMsg,
    VIP_StringMsg,
    WEB_NORMAL,
    WEB_RANK,
    GET_DECORATE,
    NewSlotMachine,
    GuestOrFacebookMsg,
    CouldUpdateAppMsg,
    ShouldUpdateAppMsg,
    LoginFacebookMsg,
    ExitAppMsg,
    SMS_CheckMsg,
    SMS_FailMsg,
    SMS_NotifyMsg,
    SMS_SuccessMsg,
    HintFBLoginMsg,
    EnterTourGameMsg,
    TourRewardMsg,
    RateCommentMsg,
    GemPartyMsg,
    PlayerInfoUI,
    ReceiveSocialGiftMsg,
    VIP_UP_Msg,
    LV_UP_Msg,
    CheckDeleteAssetBundleMsg,
    DelAssetBundleMsgInfo,
    LotteryTicketMsg,
    GrandJackpotMsg,
    BuyRetryOrReloginMsg,
    TicketDoubleUpMsg,
    VpObtainedUP_Msg,
    WebWindow_Msg,
    FlashSaleMsg,
    BindRewardMsg,
    RotaryWheelMsg,
    NetworkErrorHint,
    RankAwardMsg,
    DailyContestAwardMsg,
    WeeklyContestAwardMsg,
    TycoonRankAwardMsg,

    NON,
  };


  /// <summary>
  /// Prefab names are looked up by MsgKind position, not by name, and several differ from their
  /// member. For example, StringMsg sits at index 4 and loads "SystemMsg/TextMsg", and FlashSaleMsg
  /// at index 37 loads "SystemMsg/FlashSale".
  /// </summary>
  private static string[] MsgPrefabAry = 
  {
    "BuyCoinsMsg",
    "WelcomeMsg",
    "NewPlayerCoinsMsg",
    "NewsMsg",
    "TextMsg",
    "MONA_StringMsg",
    "VIP_StringMsg",
    "WebNormalRewardMsg",
    "WEB_RANK",
    "GetDecorateMsg",
    "NewSlotMachine",
    "GuestOrFacebookMsg",
    "CouldUpdateAppMsg",
    "ShouldUpdateAppMsg",
    "LoginFacebookMsg",
    "ExitAppMsg",
    "SMS_CheckMsg",
    "SMS_FailMsg",
    "SMS_NotifyMsg",
    "SMS_SuccessMsg",
    "HintFBLoginMsg",
    "EnterTourGame2BtnMsg",
    "TourRewardMsg",
    "RateCommentMsg",
    "Gem_Msg",
    "UserInfo(Dynamic)",		// PlayerInfoUI
    "ReceiveSocialGiftMsg",
    "VIP_UP_Msg",
    "LV_UP_Msg",
    "CheckDeleteAssetBundleMsg",
    "DelAssetBundleMsgInfo",
    "LotteryTicketMsg",
    "GrandJackpotMsg",
    "BuyRetryOrReloginMsg",
    "TicketDoubleUpMsg",
    "VpObtainedUP_Msg",
    "WebWindow_Msg",
    "FlashSale",
    "BindRewardMsg",
    "RotaryWheelMsg",
    "NetworkErrorHint",
    "RankAwardBoard",
    "DailyContestAwardMsg",
    "WeeklyContestAwardMsg",
    "TycoonRankAwardMsg"
  };

  /// <summary>
  /// Uses Unity's object-to-bool conversion. A popup destroyed elsewhere whose field was never
  /// cleared therefore reports false, unlike a plain null comparison.
  /// </summary>
  public static bool IsMsgShow {
    get {
      if (MsgGameObject) {
        return true;
      }
      return false;
    }
  }
  
  /// <summary>
  /// Only the eight listed message kinds are accepted; any other kind is only logged. For accepted
  /// kinds, the board type carried in rewardData decides how the popup is built, while the message
  /// kind still picks the prefab.
  /// </summary>
  public static void SystemRewardMsgShow(GameObject pTarget, RewardMsg rewardData) {
    if (rewardData.m_MsgType == MsgKind.StringMsg ||
        rewardData.m_MsgType == MsgKind.SMS_NotifyMsg ||
        rewardData.m_MsgType == MsgKind.VIP_StringMsg ||
        rewardData.m_MsgType == MsgKind.MONA_StringMsg ||
        rewardData.m_MsgType == MsgKind.WEB_NORMAL || 
        rewardData.m_MsgType == MsgKind.GET_DECORATE ||
        rewardData.m_MsgType == MsgKind.DailyContestAwardMsg ||
        rewardData.m_MsgType == MsgKind.WeeklyContestAwardMsg) {
      // NONE and WEB_RANK only log and create nothing. MONA passes false for IsNeedBlackBlock, so
      // that popup gets no dark blocker. The two contest boards go through CreateRankMsg, which
      // loads by kind name from the RankMsg folder instead of MsgPrefabAry. A board value outside
      // the listed cases creates nothing.
      switch((PromoBoardType)rewardData.m_iBoardType) {
        case PromoBoardType.NONE:
          Debug.LogError("!!!PromoBoardType.ERROR!!!");
        break;
        case PromoBoardType.NORMAL:
          Debug.LogError("PromoBoardType.NORMAL");
          CreateMsg(pTarget, rewardData.m_MsgType, false, rewardData);
        break;
        case PromoBoardType.MONA:
          Debug.LogError("PromoBoardType.MONA");
          CreateMsg(pTarget, rewardData.m_MsgType, false, rewardData, false);
        break; 
        case PromoBoardType.VIP:
          Debug.LogError("PromoBoardType.VIP");
          CreateMsg(pTarget, rewardData.m_MsgType, false, rewardData);
          break;
        case PromoBoardType.WEB_NORMAL:
          CreateMsg(pTarget, rewardData.m_MsgType, false, rewardData);
          Debug.LogError("PromoBoardType.WEB_NORMAL");
        break;  
        case PromoBoardType.WEB_RANK:
          Debug.LogError("PromoBoardType.WEB_RANK");
        break;
        case PromoBoardType.DAILY_CONTEST_REWARD:
          Debug.LogError("PromoBoardType.DAILY_CONTEST_REWARD");
          CreateRankMsg(pTarget, rewardData.m_MsgType, false, rewardData);
          break;
        case PromoBoardType.WEEKLY_CONTEST_REWARD:
          Debug.LogError("PromoBoardType.WEEKLY_CONTEST_REWARD");
          CreateRankMsg(pTarget, rewardData.m_MsgType, false, rewardData);
          break;
        case PromoBoardType.GET_DECORATE:
          Debug.LogError("PromoBoardType.GET_DECORATE");
          Debug.LogError("PromoBoardType.GET_DECORATE");
          Debug.LogError("PromoBoardType.GET_DECORATE");
          Debug.LogError("PromoBoardType.GET_DECORATE");
          CreateMsg(pTarget, rewardData.m_MsgType, false, rewardData);
        break;
      }
    }
    else {
      Debug.LogError("SystemRewardMsgShow rewardData.m_MsgType: " + rewardData.m_MsgType);
    }
  }  

  /// <summary>
  /// Thin wrapper; the tour reward popup is only created while no other popup is current, as
  /// CreateTourMsg requires.
  /// </summary>
  public static void SystemTourRewardMsgShow(GameObject pTarget, TourRewardData tourRewardData) {
    CreateTourMsg(pTarget, MsgKind.TourRewardMsg, tourRewardData);
  }
  
  /// <summary>
  /// Shows a StringMsg with no title, the localized unexpected-error text and button label, and the
  /// reconnect-and-return-to-lobby push event on its button. Both the button and the close button
  /// are shown.
  /// </summary>
  public static void SystemUnexpectedMsgShow(GameObject pTarget) {
    SystemMsgShow(pTarget, MsgKind.StringMsg, MultLang.GetText(Txt.Content_UnexpectedMsg), PushBtnEventType.ReconnetAndBackToLobby, string.Empty, MultLang.GetText(Txt.Button_UnexpectedMsg), true, true);
  }

  /// <summary>
  /// Data whose type is not NewsMsg is ignored; news popups are tweened in.
  /// </summary>
  public static void SystemNewsMsgShow(GameObject pTarget, NewsMsg newsData) {
    if (newsData.m_MsgType == MsgKind.NewsMsg) {
      CreateMsg(pTarget, newsData.m_MsgType, true, newsData);
    }
  }
  
  /// <summary>
  /// The SMS fail and check popups, like the guest-or-Facebook popup, go through Create2BtnMsg, so
  /// they are skipped without notice while another popup is open.
  /// </summary>
  public static void SystemSMSFailMsgShow(GameObject pTarget, bool bIsShowCloseBtn) {
    Create2BtnMsg(pTarget, MsgKind.SMS_FailMsg, bIsShowCloseBtn);
  }

  public static void SystemSMSCheckMsgShow(GameObject pTarget, bool bIsShowCloseBtn) {
    Create2BtnMsg(pTarget, MsgKind.SMS_CheckMsg, bIsShowCloseBtn);
  }

  public static void SystemSMSSuccessMsgShow(GameObject pTarget) {
    CreateMsg(pTarget, MsgKind.SMS_SuccessMsg, true);
  }

  public static void SystemGuestOrFacebookMsgShow(GameObject pTarget, bool bIsShowCloseBtn) {
    Create2BtnMsg(pTarget, MsgKind.GuestOrFacebookMsg, bIsShowCloseBtn);
  }

  /// <summary>
  /// A mandatory update uses the single-button ShouldUpdateAppMsg through CreateMsg. An optional
  /// one uses the two-button CouldUpdateAppMsg with its close button hidden.
  /// </summary>
  public static void SystemUpdateAppMsgShow(GameObject pTarget, bool bIsMustBeUpdate, Txt pMsgID = Txt.NON) {
    Debug.Log("SystemUpdateAppMsgShow, " + bIsMustBeUpdate + ", " + pMsgID);
    MsgButtonHandler msgBtnHandler = null;
    if (bIsMustBeUpdate) {
      msgBtnHandler = CreateMsg(pTarget, MsgKind.ShouldUpdateAppMsg);
    }
    else {
      // The Msg2ButtonHandler result is assigned to this MsgButtonHandler variable, so the
      // two-button handler derives from MsgButtonHandler and SetContent below works on both.
      msgBtnHandler = Create2BtnMsg(pTarget, MsgKind.CouldUpdateAppMsg, false);
    }
    
    // The content override is skipped when no text id is given or no handler came back. In the
    // optional case that includes another popup already being open, because Create2BtnMsg then
    // returns null.
    if (pMsgID != Txt.NON && msgBtnHandler != null) {
      msgBtnHandler.SetContent(MultLang.GetText(pMsgID), false, false, false);
    }
  }

  /// <summary>
  /// 純粹FB登入專用，與Guest無關
  /// </summary>
  public static void SystemLoginFBMsgShow(GameObject pTarget, Txt eContent= Txt.Please_Login_Facebook_Account_FirstLogin, Txt eTopic= Txt.Login_FB_FirstLogin) {
    // The handler is used without a null check, so the LoginFacebookMsg prefab must carry a
    // MsgButtonHandler. The final layer copy moves the whole popup hierarchy onto the parent's
    // layer.
    MsgButtonHandler msgBtnHandler = CreateMsg(pTarget, MsgKind.LoginFacebookMsg);
    msgBtnHandler.SetTopicText(MultLang.GetText(eTopic), false);
    msgBtnHandler.SetContent(MultLang.GetText(eContent), true, true, false);
    NGUITools.SetLayer(msgBtnHandler.gameObject, pTarget.layer);
  }

  /// <summary>
  /// Same flow as SystemLoginFBMsgShow, plus a width of 210 for the topic label in the lobby
  /// language set, applied after the topic text is set.
  /// </summary>
  public static void HintFBLoginMsgShow(GameObject pTarget, Txt eContent= Txt.Please_Login_Facebook_Account_FirstLogin, Txt eTopic= Txt.Login_FB_FirstLogin) {
    MsgButtonHandler msgBtnHandler = CreateMsg(pTarget, MsgKind.HintFBLoginMsg);
    msgBtnHandler.SetTopicText(MultLang.GetText(eTopic), false);
    MultLang.SetWidgetSize(msgBtnHandler.m_TopicText, MultLangSet._Lobby, MultLang.WidgetType.Label, 210);
    msgBtnHandler.SetContent(MultLang.GetText(eContent), true, true, false);
    NGUITools.SetLayer(msgBtnHandler.gameObject, pTarget.layer);
  }

  /// <summary>
  /// Tweened in and moved to the parent's layer; the prefab must carry MsgButtonHandler because the
  /// result is used unchecked.
  /// </summary>
  public static void RateCommentMsgShow(GameObject pTarget) {
    MsgButtonHandler msgBtnHandler = CreateMsg(pTarget, MsgKind.RateCommentMsg, true);
    NGUITools.SetLayer(msgBtnHandler.gameObject, pTarget.layer);
  }

  /// <summary>
  /// The popup is moved to the parent's layer and forced to unit scale. The TourEnterButtonHandler
  /// on the prefab then receives the event target, the names of the OK and cancel callbacks, money,
  /// gem, tour id, time left, player counts and game id. The event target and the parent can be
  /// different objects.
  /// </summary>
  public static void EnterTourGameMsgShow(GameObject pParentTarget, GameObject pEventReceiveTarget, string pOKEventFuncNm, string pCancelEventFuncNm, double dMoney, double dGem, string strTourID, double dLeftTime, int iPlayers, int iTotalPlayers, int iGameID) {
    MsgButtonHandler msgBtnHandler = CreateMsg(pParentTarget, MsgKind.EnterTourGameMsg);
    NGUITools.SetLayer(MsgGameObject, pParentTarget.layer);
    MsgGameObject.transform.localScale = Vector3.one;
    TourEnterButtonHandler vTourEnterButtonHandler = MsgGameObject.GetComponent<TourEnterButtonHandler>();
    vTourEnterButtonHandler.SetButtonMessage(pEventReceiveTarget, pOKEventFuncNm, pCancelEventFuncNm, dMoney, dGem, strTourID, dLeftTime, iPlayers, iTotalPlayers, iGameID);
  }

  /// <summary>
  /// Works on whatever popup is current, so it only reaches the tour entry popup while that is
  /// still MsgGameObject; on any other popup GetComponent finds nothing and the call is skipped. A
  /// popup must be current, because MsgGameObject is dereferenced without a check.
  /// </summary>
  public static void EnterTourGameMsgAddPlayer(int iAddPlayer) {
    TourEnterButtonHandler vTourEnterButtonHandler = MsgGameObject.GetComponent<TourEnterButtonHandler>();
    if (vTourEnterButtonHandler != null) {
      vTourEnterButtonHandler.AddPlayer(iAddPlayer);
    }
  }

  /// <summary>
  /// The popup is always tweened in. The URL is stored on WebWindowMsg after creation, so that
  /// component must be on the WebWindow_Msg prefab.
  /// </summary>
  public static void WebWindowMsgShow(GameObject pTarget, bool pHaveTween, string strAddress) {
    CreateMsg(pTarget, MsgKind.WebWindow_Msg, true);
    WebWindowMsg vWebWindowMsg = MsgGameObject.GetComponent<WebWindowMsg>();
    vWebWindowMsg.m_sWebsiteUrl = strAddress;
    NGUITools.SetLayer(MsgGameObject, pTarget.layer);
  }

  // ************** SystemMsgShow ***************************
  public static void SystemMsgShow(GameObject pTarget, MsgKind pKind) {
    // Shorthand for the string overload with empty text and all defaults.
    SystemMsgShow(pTarget, pKind, string.Empty);
  }

  /// <summary>
  /// Converts each Txt id to localized text and forwards it. Title and button ids default to
  /// Txt.NON, which is also passed through MultLang.GetText.
  /// </summary>
  public static void SystemMsgShow(GameObject pTarget, MsgKind pKind, Txt MsgID, PushBtnEventType vPushBtnEvent=PushBtnEventType.NONE, Txt TitleID=Txt.NON, Txt BtnID=Txt.NON) {
    SystemMsgShow(pTarget, pKind, MultLang.GetText(MsgID), vPushBtnEvent, MultLang.GetText(TitleID), MultLang.GetText(BtnID));
  }

  /// <summary>
  /// A null parent falls back to the object tagged "Message". sMsgStr is used by NewPlayerCoinsMsg
  /// and StringMsg; the push event, title, button text and both visibility flags are used only by
  /// StringMsg. NewSlotMachine and any unlisted kind return without creating a popup.
  /// </summary>
  public static void SystemMsgShow(GameObject pTarget, MsgKind pKind, string sMsgStr, PushBtnEventType vPushBtnEvent=PushBtnEventType.NONE, string sTitleStr="", string sBtnStr="", bool bIsBtnShow=true, bool bIsCloseBtnShow=true) {
    pTarget = ChangeTargetWhenNull(pTarget);
    
    switch (pKind) {
      case MsgKind.BuyCoinsMsg:
      {
        Debug.LogError("case MsgKind.BuyCoinsMsg");
        // Builds no popup here; it asks the top bar to open its buy-coin UI.
        CreateBuyCoinsMsg(pTarget, pKind);
      }
      break;
      case MsgKind.WelcomeMsg:
      {
        CreateWelcomeMsg(pTarget, pKind);
      }
      break;
      case MsgKind.NewPlayerCoinsMsg:
      { 
        // The text goes onto whichever popup is now current, so this relies on CreateMsg having
        // just set MsgGameObject.
        CreateMsg(pTarget, pKind);
        AddTextMsg(MsgGameObject, Txt.NON, sMsgStr);
      }
      break;
      case MsgKind.NewsMsg:
      {
        CreateMsg(pTarget, pKind);
      }
      break;

      case MsgKind.StringMsg:
      {
        // Order of steps: button and close-button visibility, then content with background
        // resizing, then the title and button text only when non-empty (empty keeps the prefab's
        // own text), and last the push event type for the button.
        CreateMsg(pTarget, pKind);
        SetButtonShow(MsgGameObject, bIsBtnShow);
        SetCloseButtonShow(MsgGameObject, bIsCloseBtnShow);
        AddTextMsg(MsgGameObject, Txt.NON, sMsgStr, true);
        if (!string.IsNullOrEmpty(sTitleStr)) {
          AddTitleMsg(MsgGameObject, Txt.NON, sTitleStr, true);
        }
        if (!string.IsNullOrEmpty(sBtnStr)) {
          AddButtonMsg(MsgGameObject, Txt.NON, sBtnStr, true);
        }
        SetTextMsgPushBtnEvent(MsgGameObject, vPushBtnEvent);
      }
      break;

      case MsgKind.ExitAppMsg: {
        CreateMsg(pTarget, pKind);
      }
      break;
	    
	    case MsgKind.NewSlotMachine:

	    break;
    }
  }
  // ************** SystemMsgShow ***************************
  public static GameObject CreateFlashSalePage(GameObject parentTarget, string prefabName, Vector3 localPos) {
    if (MsgGameObject == null) {
      var pf = Resources.Load(prefabName) as GameObject;
      if (pf != null) {
        GameObject go = GameObject.Instantiate(pf) as GameObject;
        MsgGameObject = go;
        go.transform.parent = parentTarget.transform;
        go.transform.localPosition = localPos;
        go.transform.localScale = pf.transform.localScale;
      }
    }
    return MsgGameObject;
  }

  private static void CreateBuyCoinsMsg(GameObject pTarget, MsgKind pKind) {
    // FindObjectOfType searches loaded scenes for an active TopBarControl; if there is none,
    // nothing is shown. pTarget and pKind are not used.
    TopBarControl vTopBarControl = GameObject.FindObjectOfType(typeof(TopBarControl)) as TopBarControl;
    if (vTopBarControl != null) {
      vTopBarControl.ShowBuyCoinUI();
    }
  }

  /// <summary>
  /// Only creates while no popup is current. The popup is not pushed on MsgGameObjectStack, so
  /// SystemMsgHide destroys it through its empty-stack path.
  /// </summary>
  private static void CreateWelcomeMsg(GameObject pTarget, MsgKind pKind) {
    if (MsgGameObject == null) {
      Object obj = Resources.Load(MsgRootPath + MsgPrefabAry[(int)pKind]);
      if (obj != null) {
        MsgGameObject = Object.Instantiate(obj) as GameObject;
        // Assigning transform.parent keeps the world position and so changes the local values. The
        // prefab's local position and scale are saved first and written back to keep its authored
        // layout relative to the new parent.
        Vector3 localPos = MsgGameObject.transform.localPosition;
        Vector3 localScale = MsgGameObject.transform.localScale;
        MsgGameObject.transform.parent = pTarget.transform;
        MsgGameObject.transform.localPosition = localPos;
        MsgGameObject.transform.localScale = localScale;
        AddBlackBlock(pTarget);
      }
    }

  }

  /// <summary>
  /// Same creation pattern as CreateWelcomeMsg. The reward data is handed to TourRewardHandler only
  /// if the prefab has one; otherwise the popup shows without data.
  /// </summary>
  private static void CreateTourMsg(GameObject pTarget, MsgKind pKind, TourRewardData data) {
    TourRewardHandler vTourRewardHandler = null;
    if (MsgGameObject == null) {
      Object obj = Resources.Load(MsgRootPath + MsgPrefabAry[(int)pKind]);
      if (obj != null) {
        MsgGameObject = Object.Instantiate(obj) as GameObject;
        Vector3 localPos = MsgGameObject.transform.localPosition;
        Vector3 localScale = MsgGameObject.transform.localScale;
        MsgGameObject.transform.parent = pTarget.transform;
        MsgGameObject.transform.localPosition = localPos;
        MsgGameObject.transform.localScale = localScale;
        AddBlackBlock(pTarget);
        vTourRewardHandler = MsgGameObject.GetComponent<TourRewardHandler>();

        if (vTourRewardHandler != null) {
          vTourRewardHandler.SetTourRewardData(data);
        }
      }
    }
  }

  /// <summary>
  /// Returns null, and adds no blocker, when a popup is already current or the prefab is missing.
  /// The prefab must carry Msg2ButtonHandler, since it is used unchecked.
  /// </summary>
  private static Msg2ButtonHandler Create2BtnMsg(GameObject pTarget, MsgKind pKind, bool bIsShowCloseBtn) {
    Debug.Log("Create2BtnMsg: " + bIsShowCloseBtn);

    Msg2ButtonHandler msgBtnHandler = null;
    if (MsgGameObject == null) {
      Debug.Log("Create2BtnMsg: " + bIsShowCloseBtn);
      Object obj = Resources.Load(MsgRootPath + MsgPrefabAry[(int)pKind]);
      if (obj != null) {
        MsgGameObject = Object.Instantiate(obj) as GameObject;
        Vector3 localPos = MsgGameObject.transform.localPosition;
        Vector3 localScale = MsgGameObject.transform.localScale;
        MsgGameObject.transform.parent = pTarget.transform;
        MsgGameObject.transform.localPosition = localPos;
        MsgGameObject.transform.localScale = localScale;
        msgBtnHandler = MsgGameObject.GetComponent<Msg2ButtonHandler>();

        msgBtnHandler.setIsShowClose(bIsShowCloseBtn);

        AddBlackBlock(pTarget);
      }
    }

    return msgBtnHandler;
  }
  
  /// <summary>
  /// Unlike the other creators this does not check MsgGameObject, so a new popup is layered over
  /// any open one and pushed on MsgGameObjectStack. The popup keeps the prefab's local position but
  /// always gets unit scale. Returns its MsgButtonHandler, or null if there is none. When the
  /// prefab is missing, null is returned and MsgGameObject keeps its previous value.
  /// </summary>
  private static MsgButtonHandler CreateMsg(GameObject pTarget, MsgKind pKind, bool pHaveTween = false, PromoMsg promoData = null, bool IsNeedBlackBlock = true) {
    pTarget = ChangeTargetWhenNull(pTarget);
    MsgButtonHandler msgBtnHandler = null;
    Object obj = Resources.Load(MsgRootPath + MsgPrefabAry[(int)pKind]);
    if (obj != null) {      
      MsgGameObject = Object.Instantiate(obj) as GameObject;
      Vector3 localPos = MsgGameObject.transform.localPosition;
      Vector3 localScale = MsgGameObject.transform.localScale;
      MsgGameObject.transform.parent = pTarget.transform;
      MsgGameObject.transform.localPosition = localPos;
      MsgGameObject.transform.localScale = Vector3.one;
      msgBtnHandler = MsgGameObject.GetComponent<MsgButtonHandler>();
      Debug.Log("Kind: " + pKind + "; msgBtnHandler: " + msgBtnHandler, Debug.PrintLevel.all);
      if (msgBtnHandler != null) {
        // Runs for every kind that has a handler, before any of the data setters below.
        msgBtnHandler.SetItemActiveAndContentPos(0);
        // Promo data is applied only when it is non-null and the kind matches. StringMsg,
        // VIP_StringMsg, MONA_StringMsg and WEB_NORMAL all share SetRewardData, while NewsMsg gets
        // both a promo id and news data.
        if(pKind == MsgKind.NewsMsg && promoData != null) {
          msgBtnHandler.SetPromoID(promoData);
          msgBtnHandler.SetNewsData(promoData);
        }
        else if (pKind == MsgKind.StringMsg && promoData != null) {
          msgBtnHandler.SetRewardData(promoData);
        }
        else if (pKind == MsgKind.SMS_NotifyMsg && promoData != null) {
          msgBtnHandler.SetSMSOrderData(promoData);
        }
        else if (pKind == MsgKind.VIP_StringMsg && promoData != null) {
          msgBtnHandler.SetRewardData(promoData);
        }
        else if(pKind == MsgKind.MONA_StringMsg && promoData != null) {
          msgBtnHandler.SetRewardData(promoData);
        }
        else if(pKind == MsgKind.WEB_NORMAL && promoData != null) {
          msgBtnHandler.SetRewardData(promoData);
        }        
        else if (pKind == MsgKind.GET_DECORATE && promoData != null) {
          msgBtnHandler.SetDecorateInfo(promoData);  
        }
        else if (pKind == MsgKind.CheckDeleteAssetBundleMsg && promoData != null) {          
          IsCheckDeleteMsgShow = true;
        }
      }

      // Tweening zeroes the scale and grows it back to one, replacing the unit scale set above.
      if (pHaveTween) {
        TweenMsgObj(MsgGameObject);
      }

      if (IsNeedBlackBlock)
            AddBlackBlock(pTarget);

      // Every popup built here is pushed, including ones without a handler; SystemMsgHide pops it
      // again.
      MsgGameObjectStack.Push(MsgGameObject);
    }
    return msgBtnHandler;
  }
  /// <summary>
  /// Holds popups from CreateMsg and CreateRankMsg, newest on top. Example: open A, then B, and the
  /// stack is [A, B]. One SystemMsgHide destroys B and makes A current; a second destroys A and
  /// leaves the stack empty with MsgGameObject null.
  /// </summary>
  public static Stack<GameObject> MsgGameObjectStack = new Stack<GameObject>();
  /// <summary>
  /// Loads "SystemMsg/RankMsg/" plus the kind's name, so DailyContestAwardMsg becomes
  /// "SystemMsg/RankMsg/DailyContestAwardMsg", and adds it with NGUITools.AddChild. MsgGameObject
  /// is then set to the object carrying RankAwardCtrl, which can be a child of the loaded root.
  /// That object is what gets pushed and later destroyed by SystemMsgHide.
  /// </summary>
  public static RankAwardCtrl CreateRankMsg(GameObject pTarget, MsgKind pKind, bool pHaveTween, RewardMsg rewardData = null, bool IsNeedBlackBlock = true) {
    GameObject go = null;
    pTarget = ChangeTargetWhenNull(pTarget);
    if(go == null) {
      GameObject bg = Resources.Load("SystemMsg/RankMsg/" + pKind.ToString()) as GameObject;
      go = NGUITools.AddChild(pTarget, bg);
    }
    // GetComponentInChildren also checks the root itself. The result is used unchecked, so the
    // prefab must contain a RankAwardCtrl.
    RankAwardCtrl pRankAwardCtrl = go.GetComponentInChildren<RankAwardCtrl>();
    
    // Without reward data the panel is created but ShowAwardPanel is never called.
    if(rewardData != null) {
      pRankAwardCtrl.ShowAwardPanel(rewardData);
    }
    Debug.Log("[System Message Control]Kind: " + pKind + "; pRankAwardCtrl: " + pRankAwardCtrl, Debug.PrintLevel.all);
    if(pHaveTween) {
      TweenMsgObj(MsgGameObject);
    }

    if(IsNeedBlackBlock) {
      AddBlackBlock(pTarget);
    }
     MsgGameObject = pRankAwardCtrl.gameObject;

     MsgGameObjectStack.Push(MsgGameObject);
    return pRankAwardCtrl;
  }
  
  /// <summary>
  /// Each of these helpers looks up MsgButtonHandler on pTarget and, if it is missing, adds one to
  /// MsgGameObject. Every caller passes MsgGameObject, so both refer to the same object. A null
  /// pTarget does nothing.
  /// </summary>
  private static void SetTextMsgPushBtnEvent(GameObject pTarget, PushBtnEventType vPushBtnEvent) {
    if (pTarget != null) {
      MsgButtonHandler msgBtnHandler = pTarget.GetComponent<MsgButtonHandler>();
      if (msgBtnHandler == null) {
        msgBtnHandler = MsgGameObject.AddComponent<MsgButtonHandler>();
      }

      msgBtnHandler.setPushBtnEventType(vPushBtnEvent);
    }
  }
  
  private static void SetButtonShow(GameObject pTarget, bool bBtnShow) {
    Debug.Log("SetButtonShow: " + bBtnShow);
    if (pTarget != null) {
      MsgButtonHandler pTextMsg = pTarget.GetComponent<MsgButtonHandler>();
      if (pTextMsg == null) {
        pTextMsg = MsgGameObject.AddComponent<MsgButtonHandler>();
      }

      if (pTextMsg != null) {
        pTextMsg.SetButtonShow(bBtnShow);
      }
      else {
        Debug.LogError("SetButtonShow pTextMsg == null");
      }
    }
  }
  
  private static void SetCloseButtonShow(GameObject pTarget, bool bCloseBtnShow) {
    Debug.Log("SetCloseButtonShow: " + bCloseBtnShow);
    if (pTarget != null){
      MsgButtonHandler pTextMsg = pTarget.GetComponent<MsgButtonHandler>();
      if (pTextMsg == null) {
        pTextMsg = MsgGameObject.AddComponent<MsgButtonHandler>();
      }

      if (pTextMsg != null) {
        pTextMsg.SetClosedButtonShow(bCloseBtnShow);
      }      
      else {
        Debug.LogError("SetCloseButtonShow pTextMsg == null");
      }
    }
  }
  
  /// <summary>
  /// With Txt.NON the literal string is used; with any other id the localized text is used and the
  /// string is ignored. bIsChangeBGSize is passed through to the handler.
  /// </summary>
  private static void AddButtonMsg(GameObject pTarget, Txt pMsgID, string sBtnText, bool bIsChangeBGSize=false) {
    Debug.Log("AddButtonMsg Title: " + sBtnText);
    if (pTarget != null) {
      MsgButtonHandler pTextMsg = pTarget.GetComponent<MsgButtonHandler>();
      if (pTextMsg == null) {
        pTextMsg = MsgGameObject.AddComponent<MsgButtonHandler>();
      }

      if (pMsgID == Txt.NON) {
        Debug.Log("pMsgID: " + pMsgID);
        pTextMsg.SetOKButtonText(sBtnText, bIsChangeBGSize);
      }
      else {
        pTextMsg.SetOKButtonText(MultLang.GetText(pMsgID), bIsChangeBGSize);
      }
    }
  }
  
  /// <summary>
  /// Same Txt.NON rule as AddButtonMsg, applied to the topic text.
  /// </summary>
  private static void AddTitleMsg(GameObject pTarget, Txt pMsgID, string sTitle, bool bIsChangeBGSize=false) {
    Debug.Log("AddTitleMsg Title: " + sTitle);
    if (pTarget != null) {
      MsgButtonHandler pTextMsg = pTarget.GetComponent<MsgButtonHandler>();
      if (pTextMsg == null) {
        pTextMsg = MsgGameObject.AddComponent<MsgButtonHandler>();
      }

      if (pMsgID == Txt.NON) {
        Debug.Log("pMsgID: " + pMsgID);
        pTextMsg.SetTopicText(sTitle, bIsChangeBGSize);
      }
      else {
        pTextMsg.SetTopicText(MultLang.GetText(pMsgID), bIsChangeBGSize);
      }
    }
  }
  
  /// <summary>
  /// With Txt.NON the string goes through SetContent with background resizing as requested. With a
  /// real id SetContentByID is used and bIsChangeBGSize has no effect.
  /// </summary>
  private static void AddTextMsg(GameObject pTarget, Txt pMsgID, string pContent, bool bIsChangeBGSize=false) {
    Debug.Log("AddTextMsg pContent: " + pContent);
    if (pTarget != null) {
      MsgButtonHandler pTextMsg = pTarget.GetComponent<MsgButtonHandler>();
      if (pTextMsg == null) {
        pTextMsg = MsgGameObject.AddComponent<MsgButtonHandler>();
      }

      if (pMsgID == Txt.NON) {
        Debug.Log("pMsgID: " + pMsgID);
        pTextMsg.SetContent(pContent, bIsChangeBGSize, false, false);
      }
      else {
        pTextMsg.SetContentByID(pMsgID);
      }
    }
  }

  /// <summary>
  /// The TweenScale is configured only when it is first added, so a prefab that already carries one
  /// keeps its own settings. Each call zeroes the scale, then resets and plays forward. With the
  /// default setup the popup grows from 0 to 1 over 0.5 seconds on an ease-out-back curve, which
  /// overshoots slightly before settling.
  /// </summary>
  private static void TweenMsgObj(GameObject pObj) {
    TweenScale tweenS = pObj.GetComponent<TweenScale>();
    if (tweenS == null) {
      tweenS = pObj.AddComponent<TweenScale>();
      tweenS.method = UITweener.Method.EaseOutBack;
      tweenS.style = UITweener.Style.Once;
      tweenS.duration = 0.5f;
      tweenS.from.x = 0.0f;
      tweenS.from.y = 0.0f;
      tweenS.from.z = 0.0f;
      tweenS.to.x = 1.0f;
      tweenS.to.y = 1.0f;
      tweenS.to.z = 1.0f;
    }

    pObj.transform.localScale = Vector3.zero;
    tweenS.Reset();
    tweenS.Play(true);
  }
  
  /// <summary>
  /// Destroys only the blocker and leaves every popup and the stack as they are.
  /// </summary>
  public static void SystemMsgBlackHide() {
    if (m_BlackBlockGo != null) {
      Debug.Log("SystemMsgBlackHide GameObject.Destroy( m_BlackBlockGo )");
      GameObject.Destroy(m_BlackBlockGo);
      m_BlackBlockGo = null;
    }
  }
  
  /// <summary>
  /// In the three lobby states the blocker survives unless bDestroyBlock is true or
  /// LobbyHostAgent.Instance.IsShouldHideBlakeBlock() returns true. In any other game state it is
  /// always destroyed. Popups are handled separately below.
  /// </summary>
  public static void SystemMsgHide(bool bDestroyBlock = false) {
    Debug.Log("SystemMsgHide");
    if (m_BlackBlockGo != null) {
      Debug.Log("GameManager.Instance.Status: " + GameManager.Instance.Status);
      if (GameManager.Instance.Status == GameManager.State.Lobby
          || GameManager.Instance.Status == GameManager.State.TournamentLobby
          || GameManager.Instance.Status == GameManager.State.VIPLobby) {
        if (bDestroyBlock || LobbyHostAgent.Instance.IsShouldHideBlakeBlock()) {
          Debug.Log("SystemMsgHide GameObject.Destroy( m_BlackBlockGo ) 1");
          GameObject.Destroy(m_BlackBlockGo);
          m_BlackBlockGo = null;
        }
      }
      else {
        Debug.Log("SystemMsgHide GameObject.Destroy( m_BlackBlockGo ) 2");
        GameObject.Destroy(m_BlackBlockGo);
        m_BlackBlockGo = null;
      }
    }

    // With entries on the stack, the top one replaces MsgGameObject before destruction, so the
    // newest stacked popup is destroyed. With an empty stack the current popup itself is
    // destroyed, which covers popups from the creators that never push.
    if (MsgGameObject != null) {
      Debug.Log("SystemMsgHide GameObject.Destroy( MsgGameObject )");
      if(MsgGameObjectStack.Count > 0) {
        MsgGameObject = MsgGameObjectStack.Pop();
      }
      GameObject.Destroy(MsgGameObject);
      MsgGameObject = null;
    }

     // Makes the popup now on top current again, so IsMsgShow and the next hide see it. With an
     // empty stack MsgGameObject stays null.
     if(MsgGameObjectStack.Count > 0) {
        MsgGameObject = MsgGameObjectStack.Peek();
      }
  }

  // >>>>>>>>>>>>>>>>> About New Game >>>>>>>>>>>>>>>>>
  public static bool CreateNewMachineMsg(GameObject pTarget, bool pHaveTween, int iGameID) {
     Object obj = null;
     GameObject GameicomObject = null;

    if (MsgGameObject == null) {
      Debug.Log("iGameID =" + iGameID, Debug.PrintLevel.all);
      if (iGameID < 0) { 
        return false;
      }

      obj = Resources.Load(MsgRootPath + MsgPrefabAry[(int)MsgKind.NewSlotMachine]);

      if (obj == null) {
        Debug.Log("SystemMessageControl.CreateNewMachineMsg.NewSlotMachine Prefab is null", Debug.PrintLevel.all);
        return false;
      }
    
      MsgGameObject = Object.Instantiate(obj) as GameObject;
      Vector3 localPos = MsgGameObject.transform.localPosition;
      Vector3 localScale = MsgGameObject.transform.localScale;
      MsgGameObject.transform.parent = pTarget.transform;
      MsgGameObject.transform.localPosition = localPos;
      MsgGameObject.transform.localScale = localScale;

      // The animated icon is created under the popup with its dance animation off, then placed at
      // the popup's local origin with unit scale and a local z of -10.
      GameicomObject = GameIconPrefabControl.createAnimateGameIcon( iGameID, MsgGameObject );

      if (GameicomObject != null) {
        GameIconPrefabControl gicCS = GameicomObject.GetComponent<GameIconPrefabControl>();

        if (gicCS){
          gicCS.PlayDanceAnimation(false);
        }

        GameicomObject.transform.localScale = new Vector3(1f, 1f, 1f);
        GameicomObject.transform.localPosition = new Vector3(0f, 0f, -10f); 
      }
      
      if (pHaveTween) {
        TweenMsgObj(MsgGameObject);
      }

      AddBlackBlock(pTarget);

      return true;
    }

    return false;
  }
  // <<<<<<<<<<<<<<<<< About New Machine <<<<<<<<<<<<<<<<

  public static GameObject ShowGemPartyMsg(GameObject pTarget) {
    CreateMsg(pTarget, MsgKind.GemPartyMsg, true);
    return MsgGameObject;
  }
  
  public static GameObject ShowPlayerInfoUI(GameObject pTarget) { 
    return ShowPlayerInfoUI(pTarget, false);
  }
  
  /// <summary>
  /// With bShowDark false the blocker's sprite is disabled but the blocker object stays.
  /// AddBlackBlock reuses an existing blocker, so that sprite stays hidden for later popups until
  /// the blocker is destroyed. The one-argument overload always passes false.
  /// </summary>
  public static GameObject ShowPlayerInfoUI(GameObject pTarget, bool bShowDark) {
    Debug.Log("ShowPlayerInfoUI", Debug.PrintLevel.all);
    CreateMsg(pTarget, MsgKind.PlayerInfoUI);

    if (!bShowDark && m_BlackBlockGo != null) {
      UISprite sprite = m_BlackBlockGo.GetComponentInChildren<UISprite>();
      if (sprite != null) {
        sprite.enabled = false;
      }
    }
    
    return MsgGameObject;
  }

  /// <summary>
  /// Gift values are applied only if the prefab carries SocialReceivedGiftMsg; the popup is
  /// returned either way.
  /// </summary>
  public static GameObject ShowReceiveSocialGiftMsg(GameObject pTarget, double dGiftCoin, int iGiftTicket, string strGiverName, string strFBID) {
    Debug.Log("ReceiveSocialGift_Msg", Debug.PrintLevel.all);
    CreateMsg(pTarget, MsgKind.ReceiveSocialGiftMsg);
    SocialReceivedGiftMsg vSocialReceivedGiftMsg = MsgGameObject.GetComponent<SocialReceivedGiftMsg>();
    if (vSocialReceivedGiftMsg != null) {
      vSocialReceivedGiftMsg.SetMsgInfo(dGiftCoin, strGiverName, strFBID, iGiftTicket);
    }
    return MsgGameObject;
  }  
	#region For Asset Bundle mamagement
	/// <summary>
	/// Unlike most Show methods this rejects a null parent with an error log and returns null,
	/// instead of letting CreateMsg fall back to the "Message" tagged object.
	/// </summary>
	public static GameObject ShowDeleteAssetBundleInfoMsg(GameObject pTarget){
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl ShowDeleteAssetBundleInfoMsg pTarget: " + pTarget);
      return null;
    }
    CreateMsg(pTarget, MsgKind.DelAssetBundleMsgInfo);
    return MsgGameObject;
  }
	
  /// <summary>
  /// Shows the same CheckDeleteAssetBundleMsg popup as the ticket and table game variants below,
  /// without tween but with a blocker; only the icon setter called on DelAssetBundleMsg differs.
  /// </summary>
  public static GameObject ShowCheckDeleteAssetBundleMsg(GameObject pTarget, GameIconControl gic) {
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl ShowCheckDeleteAssetBundleMsg pTarget: " + pTarget);
      return null;
    }    
    
    CreateMsg(pTarget, MsgKind.CheckDeleteAssetBundleMsg, false);
    if (MsgGameObject != null) {
      DelAssetBundleMsg vDelAssetBundleMsg = MsgGameObject.GetComponent<DelAssetBundleMsg>();
      if (vDelAssetBundleMsg != null) {
        vDelAssetBundleMsg.SetGameIconData(gic);
      }
      else {
        Debug.LogError("SystemMessageControl ShowCheckDeleteAssetBundleMsg vDelAssetBundleMsg: " + vDelAssetBundleMsg);
      }
    }
    else {
      Debug.LogError("SystemMessageControl ShowCheckDeleteAssetBundleMsg MsgGameObject: " + MsgGameObject);
    }

    return MsgGameObject;
  }	
    
  /// <summary>
  /// Ticket menu counterpart of ShowCheckDeleteAssetBundleMsg, passing the item to
  /// SetTicketGameIconData.
  /// </summary>
  public static GameObject ShowCheckDeleteTicketAssetBundleMsg(GameObject pTarget, TicketGameMenuItem gic) {
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl ShowCheckDeleteTicketAssetBundleMsg pTarget: " + pTarget);
      return null;
    }    
    
    CreateMsg(pTarget, MsgKind.CheckDeleteAssetBundleMsg, false);
    if (MsgGameObject != null) {
      DelAssetBundleMsg vDelAssetBundleMsg = MsgGameObject.GetComponent<DelAssetBundleMsg>();
      if (vDelAssetBundleMsg != null) {
        vDelAssetBundleMsg.SetTicketGameIconData(gic);
      }
      else {
        Debug.LogError("SystemMessageControl ShowCheckDeleteTicketAssetBundleMsg vDelAssetBundleMsg: " + vDelAssetBundleMsg);
      }
    }
    else {
      Debug.LogError("SystemMessageControl ShowCheckDeleteTicketAssetBundleMsg MsgGameObject: " + MsgGameObject);
    }

    return MsgGameObject;
  }
    
  public static GameObject ShowCheckDeleteTableGameAssetBundleMsg(GameObject pTarget, TableGameMenuItem gic) {
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl ShowCheckDeleteTableGameAssetBundleMsg pTarget: " + pTarget);
      return null;
    }
    // Lowers the parent's own local z by 120 before creating the popup. The change stays on
    // pTarget, so each call shifts it again: a z of 0 becomes -120 on the first call and -240 on
    // the second.
    pTarget.gameObject.transform.localPosition =  new Vector3(pTarget.gameObject.transform.localPosition.x,pTarget.gameObject.transform.localPosition.y,pTarget.gameObject.transform.localPosition.z-120f);
    CreateMsg(pTarget, MsgKind.CheckDeleteAssetBundleMsg, false);
    if (MsgGameObject != null) {
      DelAssetBundleMsg vDelAssetBundleMsg = MsgGameObject.GetComponent<DelAssetBundleMsg>();
      if (vDelAssetBundleMsg != null) {
        vDelAssetBundleMsg.SetTableGameIconData(gic);
      }
      else {
        Debug.LogError("SystemMessageControl ShowCheckDeleteTableGameAssetBundleMsg vDelAssetBundleMsg: " + vDelAssetBundleMsg);
      }
    }
    else {
      Debug.LogError("SystemMessageControl ShowCheckDeleteTableGameAssetBundleMsg MsgGameObject: " + MsgGameObject);
    }

    return MsgGameObject;
  }
  
	#endregion
  
  /// <summary>
  /// A null parent is rejected; the popup is created without a tween but with a blocker.
  /// </summary>
  public static GameObject ShowBuyRetryOrReloginMsg(GameObject pTarget) {
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl ShowBuyRetryOrReloginMsg pTarget: " + pTarget);
      return null;
    }    
    CreateMsg(pTarget, MsgKind.BuyRetryOrReloginMsg, false);
    return MsgGameObject;
  }

  public static GameObject LvUpMsgShow(GameObject pTarget) {
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl LvUpMsgShow pTarget: " + pTarget);
      return null;
    }
    
    CreateMsg(pTarget, MsgKind.LV_UP_Msg);
    MsgGameObject.transform.localScale = Vector3.one;
    return MsgGameObject;
  }
  
  /// <summary>
  /// Both the parent and the VIP info are required. The popup is tweened in and gets the VIP data
  /// only if VIPUpMsg is on the prefab; otherwise an error is logged and the popup stays open.
  /// </summary>
  public static GameObject VIPUpMsgShow(GameObject pTarget, VIPInfo vipUpdateInfo) {
    if (pTarget == null) {
      Debug.LogError("SystemMessageControl VIPUpMsgShow pTarget is null");
      return null;
    }
    
    if (vipUpdateInfo == null){
      Debug.LogError("SystemMessageControl VIPUpMsgShow vipUpdateInfo is null");
      return null;
    }    

    CreateMsg(pTarget, MsgKind.VIP_UP_Msg, true);
    
    if (MsgGameObject != null) {
      VIPUpMsg vVIPUpMsg = MsgGameObject.GetComponent<VIPUpMsg>();
      if (vVIPUpMsg != null) {
        vVIPUpMsg.SetVipUpdateData(vipUpdateInfo);
      }
      else {
        Debug.LogError("SystemMessageControl VIPUpMsgShow vVIPUpMsg: " + vVIPUpMsg);
      }
    }
    else {
      Debug.LogError("SystemMessageControl VIPUpMsgShow MsgGameObject: " + MsgGameObject);
    }
    return MsgGameObject;
  }

  /// <summary>
  /// Creates the blocker only when none exists, so later popups share the first blocker and its
  /// parent. The blocker keeps the prefab's scale, sits at the parent's local origin with z 1.0,
  /// and is put on the "MSG_ZORDER" layer. Only the blocker's root object gets that layer, not its
  /// children.
  /// </summary>
  public static void AddBlackBlock(GameObject pTarget) {
    Debug.Log("AddBlackBlock", Debug.PrintLevel.all);
    if (m_BlackBlockGo == null) {
      Debug.Log("m_BlackBlockGo == null", Debug.PrintLevel.all);
      Object obj = Resources.Load(BlackBlockPrefab);
      if (obj != null) {
        Debug.Log("obj != null", Debug.PrintLevel.all);
        m_BlackBlockGo = Object.Instantiate(obj) as GameObject;
        Vector3 localScale = m_BlackBlockGo.transform.localScale;
        m_BlackBlockGo.transform.parent = pTarget.transform;
        m_BlackBlockGo.transform.localScale = localScale;
        m_BlackBlockGo.transform.localPosition = new Vector3(Vector3.zero.x, Vector3.zero.y, 1.0f);
        m_BlackBlockGo.layer = LayerMask.NameToLayer("MSG_ZORDER");
      }
    }
    Debug.Log("AddBlackBlock - end", Debug.PrintLevel.all);
  }
  
  /// <summary>
  /// Always disables the blocker's sprite, with the same lasting effect on the shared blocker as in
  /// ShowPlayerInfoUI.
  /// </summary>
  public static GameObject ShowJackpotGrandMsg(GameObject pTarget, bool IsShow = true) {
    CreateMsg(pTarget, MsgKind.GrandJackpotMsg);
    if (m_BlackBlockGo != null) {
      UISprite sprite = m_BlackBlockGo.GetComponentInChildren<UISprite>();
      if (sprite != null) {
        sprite.enabled = false;
      }
    }
    return MsgGameObject;
  }

  /// <summary>
  /// Hides the blocker's sprite as ShowJackpotGrandMsg does, then stores the game name on
  /// TicketDoubleCore. The prefab must carry that component, since it is used unchecked.
  /// </summary>
  public static GameObject ShowTicketDoubleUpMsg(GameObject pTarget, string sGameName) {
    Debug.Log("ShowTicketDoubleUpMsg", Debug.PrintLevel.all);
    CreateMsg(pTarget, MsgKind.TicketDoubleUpMsg);

    if (m_BlackBlockGo != null) {
      UISprite vUISprite = m_BlackBlockGo.GetComponentInChildren<UISprite>();
      if (vUISprite != null) {
        vUISprite.enabled = false;
      }
    }
    
    MsgGameObject.GetComponent<TicketDoubleCore>().m_sGameName = sGameName;

    return MsgGameObject;
  }

  /// <summary>
  /// Builds a nested dictionary for VpObtainedMsg.SetUpData. It holds the extra coin, ticket and pk
  /// ticket amounts; a vip section with point bounds and the points before purchase; and a
  /// newest_user_status section with the level and points after. When m_bIsVIPUp is true the bounds
  /// come from m_nextVIP, otherwise from m_nowVIP. "vip_levelup" is added with value 1 only on a
  /// level-up.
  /// </summary>
  public static GameObject ShowBuyInfoWithVpAdd(GameObject pTarget, bool bShowDark, GetProductData vGetProductData) {
    Dictionary<string, object> vExtraResultData = new Dictionary<string, object>();
    vExtraResultData.Add("extra_coin", vGetProductData.m_dCoin);
    vExtraResultData.Add("extra_ticket", vGetProductData.m_dGem);
    vExtraResultData.Add("extra_pkticket", vGetProductData.m_dPKTicket);
    if (vGetProductData.m_bIsVIPUp) {
      vExtraResultData.Add("vip_levelup", vGetProductData.m_bIsVIPUp ? 1 : 0);
    }
    Dictionary<string, object> vVip = new Dictionary<string, object>();
    Dictionary<string, object> vVpData = new Dictionary<string, object>();
    vVpData.Add("this_level_max_vip_point", vGetProductData.m_bIsVIPUp?vGetProductData.m_nextVIP.m_iNextLvVp:vGetProductData.m_nowVIP.m_iNextLvVp);
    vVpData.Add("this_level_min_vip_point", vGetProductData.m_bIsVIPUp?vGetProductData.m_nextVIP.m_iThisLvVp:vGetProductData.m_nowVIP.m_iThisLvVp);
    vVpData.Add("last_level_min_vip_point", vGetProductData.m_bIsVIPUp?vGetProductData.m_nextVIP.m_iNextLvVp:vGetProductData.m_nowVIP.m_iNextLvVp);
    vVip.Add("vp_info", vVpData);
    vVip.Add("vip_point_before", vGetProductData.m_iVPOri);

    vExtraResultData.Add("vip", vVip);

    Dictionary<string, object> vNewStatus = new Dictionary<string, object>();
    Dictionary<string, object> vVip2 = new Dictionary<string, object>();
    // After a level-up the reported level is m_nowVIP.m_iVIPNextLv, otherwise m_nowVIP.m_iVIPLv;
    // the points are m_iVpAfter in both cases.
    vVip2.Add("vip_type", vGetProductData.m_bIsVIPUp?vGetProductData.m_nowVIP.m_iVIPNextLv:vGetProductData.m_nowVIP.m_iVIPLv);
    vVip2.Add("vip_point", vGetProductData.m_iVpAfter);
    vNewStatus.Add("vip", vVip2);
    vExtraResultData.Add("newest_user_status", vNewStatus);
    Debug.Log("ready to create CreateMsg ~ ",Debug.PrintLevel.all);
              
    // Created without a tween; the blocker sprite is then disabled unless bShowDark is true.
    CreateMsg(pTarget, MsgKind.VpObtainedUP_Msg, false);
      Debug.Log("create CreateMsg end ~",Debug.PrintLevel.all);
    if (!bShowDark && m_BlackBlockGo != null) {
      
      UISprite sprite = m_BlackBlockGo.GetComponentInChildren<UISprite>();

      if (sprite != null) {
        sprite.enabled = false;
      }
    }

    // VpObtainedMsg is used unchecked, so the VpObtainedUP_Msg prefab must carry it. m_nextVIP is
    // passed whether or not the level changed.
    VpObtainedMsg vpObtainMsg = MsgGameObject.GetComponent<VpObtainedMsg>();
    
    vpObtainMsg.SetUpData(vExtraResultData, vGetProductData.m_nextVIP);
    
    return MsgGameObject;
  }

  /// <summary>
  /// Explicit product data takes precedence over the static RotaryWheelData; with neither, nothing
  /// is created and null is returned. RotaryMainCtrl must be on the prefab, and its Init receives
  /// false as the second argument.
  /// </summary>
  public static GameObject ShowRotaryWheel(GameObject pTarget, GetProductData vProductData = null) {
    if(vProductData == null && RotaryWheelData != null) {
      vProductData = RotaryWheelData;
    }
    if(vProductData == null) {
      return null;
    }    
    CreateMsg(pTarget, MsgKind.RotaryWheelMsg, false);

    RotaryMainCtrl rm = MsgGameObject.GetComponent<RotaryMainCtrl>();
    rm.Init(vProductData, false);
    return MsgGameObject;
  }

  public static GameObject ShowFlashSale(GameObject pTarget, bool bShowDark) {
    // The FlashSale prefab is loaded here, so it must carry FlashSalePage or Init throws.
    CreateMsg(pTarget, MsgKind.FlashSaleMsg, false);

    // The blocker sprite is disabled unless bShowDark is true, before FlashSalePage.Init runs.
    if (!bShowDark && m_BlackBlockGo != null) {
      UISprite sprite = m_BlackBlockGo.GetComponentInChildren<UISprite>();
      if (sprite != null) {
        sprite.enabled = false;
      }
    }

    FlashSalePage flashSale = MsgGameObject.GetComponent<FlashSalePage>();
    flashSale.Init();

    return MsgGameObject;
  }

  /// <summary>
  /// Created without a tween, with the blocker's sprite disabled unless bShowDark is true. The
  /// popup is returned without further setup.
  /// </summary>
  public static GameObject ShowBindRewardMsg(GameObject pTarget, bool bShowDark) {
    CreateMsg(pTarget, MsgKind.BindRewardMsg, false);

    if (!bShowDark && m_BlackBlockGo != null) {
      UISprite sprite = m_BlackBlockGo.GetComponentInChildren<UISprite>();
      if (sprite != null) {
        sprite.enabled = false;
      }
    }
    return MsgGameObject;
  }

  /// <summary>
  /// The network error hint is independent of MsgGameObject, the stack and the blocker. It can
  /// exist alongside any popup, and SystemMsgHide never removes it; only HideNetworkErrorHint does.
  /// </summary>
  public static GameObject NetworkErrorHintObj = null;
  
  /// <summary>
  /// At most one hint exists: a second call returns while the first is alive. A null parent falls
  /// back to the "Message" tagged object, and if that is also missing nothing is created. The hint
  /// keeps the prefab's local position but gets unit scale, with no tween or blocker.
  /// </summary>
  public static void ShowNetworkErrorHint(GameObject pTarget) {
    if (NetworkErrorHintObj != null)
      return;
    pTarget = ChangeTargetWhenNull(pTarget);
    if (pTarget == null)
      return;
    Object obj = Resources.Load(MsgRootPath + MsgPrefabAry[(int)MsgKind.NetworkErrorHint]);
    NetworkErrorHintObj = Object.Instantiate(obj) as GameObject;
    Vector3 localPos = NetworkErrorHintObj.transform.localPosition;
    Vector3 localScale = NetworkErrorHintObj.transform.localScale;
    NetworkErrorHintObj.transform.parent = pTarget.transform;
    NetworkErrorHintObj.transform.localPosition = localPos;
    NetworkErrorHintObj.transform.localScale = Vector3.one;
  }
  
  public static void HideNetworkErrorHint() {
    if (NetworkErrorHintObj != null) {
      GameObject.Destroy(NetworkErrorHintObj);
      NetworkErrorHintObj = null;
    }
  }
  
  /// <summary>
  /// Returns true when the current popup carries SocialPlayerInfoUI or VpObtainedMsg, and false
  /// when no popup is open.
  /// </summary>
  private static bool IsMultiMsgGameObjExep() {
    if (MsgGameObject != null) {
      if (MsgGameObject.GetComponent<SocialPlayerInfoUI>() != null) {
        return true;
      }
      else if (MsgGameObject.GetComponent<VpObtainedMsg>() != null) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// GameObject.FindGameObjectWithTag returns an active object tagged "Message", or null when none
  /// is active, so the result can still be null. A non-null pTarget is returned unchanged.
  /// </summary>
  public static GameObject ChangeTargetWhenNull(GameObject pTarget) {
    if (pTarget == null) {
      Debug.Log("ChangeTargetWhenNull and pTarget == null, before FindGameObjectWithTag", Debug.PrintLevel.all);
      pTarget = GameObject.FindGameObjectWithTag("Message");
      Debug.Log("ChangeTargetWhenNull and pTarget == null, after FindGameObjectWithTag", Debug.PrintLevel.all);
    }
    return pTarget;
  }
}
