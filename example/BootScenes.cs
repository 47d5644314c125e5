// The boot and loading scenes as their scene files hold them (component classes by name, so the rows may name classes
// whose files are not in the build). The boot scene: the config download and login (NetworkForLogin), the loading
// bar that takes the player on to the lobby (LoadScenePass), the texts (LoadMultLangSetting), the Java bridge
// (AndroidStub), and the network object that outlives every scene (NetworkObjectCS: DontDestroyOnLoad) with the
// components the network layer reaches from any scene: the disconnect watch, the resend queue, the device-id keeper,
// promotions, the store, resume/pause, and the social and company-account logins; and the company-account panel
// (LoginMsg). "LoadingScene" is the loading bar that GameManager opens between scenes; "DisConnectScene" the
// lost-connection message.
using System;
using UnityEngine;
using UnityEngine.Hosting;

public static class BootScenes
{
    static readonly string[] NetworkObject =
    {
        "NetworkForDisconnect", "NetworkForResend", "NetworkHelper", "NetworkForPromo", "BuyCtrl",
        "AppActiveStatus", "SocialFriend", "IGSIDLogin",
    };

    public static void Add(SceneTable table)
    {
        table.Add("Boot", "NetworkForLogin", "LoadScenePass", "LoadMultLangSetting", "AndroidStub", "NetworkObjectCS");
        // The network object's components, each on a child of the network object (so they outlive the scene with it).
        table.Add("Boot", NetworkObject).Setup += s =>
        {
            GameObject network = null;
            foreach (var go in s.GetRootGameObjects()) if (go.GetComponent("NetworkObjectCS") != null) network = go;
            foreach (var go in s.GetRootGameObjects())
                if (Array.IndexOf(NetworkObject, go.name) >= 0) go.transform.SetParent(network.transform, false);
        };
        // The company-account panel, which a launch's refused company account falls back to, and the layer its messages open on.
        table.Add("Boot", "LoginMsg").Setup += s =>
        {
            new GameObject("Message").tag = "Message";
            AccountPanel(SceneParts.Root(s, "LoginMsg"));
        };
        table.Add("LoadingScene", "LoadScenePass");
        // The lost-connection message that NetworkForDisconnect adds over any scene: its OK button logs in again.
        table.Add("DisConnectScene", "MsgButtonHandler").Setup += s =>
        {
            foreach (var go in s.GetRootGameObjects())
                if (go.GetComponent("MsgButtonHandler") is MsgButtonHandler box)
                {
                    box.setPushBtnEventType(PushBtnEventType.ReconnetAndBackToLobby);
                    box.m_OKButton = SceneParts.Button(go, "OK", go, "PushOKBtnUIEvent");
                }
        };
    }

    /// <summary>The company-account panel (closed at first) with its register and login buttons.</summary>
    public static void AccountPanel(Component account)
    {
        var panel = (GameObject)SceneParts.Get(account, "m_IGSIDLoginPanel");
        SceneParts.Button(panel, "RegisterButton", account.gameObject, "PushRegisterBtnUIEvent");
        SceneParts.Button(panel, "LoginButton", account.gameObject, "PushLoginBtnUIEvent");
        panel.SetActive(false);
    }

    /// <summary>The system message boxes (SystemMessageControl loads them from "SystemMsg/"): text, news, guest-or-Facebook, exit, update, player info, web page, tournament prize.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        // each with its OK button
        foreach (var box in new[] { "SystemMsg/TextMsg", "SystemMsg/NewsMsg" })
            prefabs.Add(box, "MsgButtonHandler").Build = go => go.GetComponent<MsgButtonHandler>().m_OKButton = SceneParts.Button(go, "OK", go, "PushOKBtnUIEvent");
        // its title and its guest, Facebook, Twitter, WeChat, company-account (it opens the account panel, LoginMsg) and close buttons
        prefabs.Add("SystemMsg/GuestOrFacebookMsg", "GuestOrFacebookButtonHandler").Build = go =>
        {
            var box = go.GetComponent<GuestOrFacebookButtonHandler>();
            box.m_TopicText = SceneParts.Child(go, "Title").AddComponent<UILabel>();
            box.m_NOButton = SceneParts.Button(go, "GuestButton", go, "PushNOBtnUIEvent");
            box.m_OKButton = SceneParts.Button(go, "FacebookButton", go, "PushOKBtnUIEvent");
            box.m_TwitterButton = SceneParts.Button(go, "TwitterButton", go, "PushTwitterBtnUIEvent").AddComponent<UIButton>();
            box.m_WeChatButton = SceneParts.Button(go, "WeChatButton", go, "PushWeChatBtnUIEvent").AddComponent<UIButton>();
            SceneParts.Button(go, "IGSIDButton", go, "PushIGSIDBtnUIEvent");
            box.m_CloseButton = SceneParts.Button(go, "CloseButton", go, "ClickCloseButton");
        };
        // The back key's question whether to leave the app, and the update question (LOGIN's update_info, a client below
        // the store's version: update, or not now), each with its OK and NO buttons.
        foreach (var question in new[] { "SystemMsg/ExitAppMsg", "SystemMsg/CouldUpdateAppMsg" })
            prefabs.Add(question, "Msg2ButtonHandler").Build = go =>
            {
                var box = go.GetComponent<Msg2ButtonHandler>();
                box.m_OKButton = SceneParts.Button(go, "OK", go, "PushOKBtnUIEvent");
                box.m_NOButton = SceneParts.Button(go, "NO", go, "PushNOBtnUIEvent");
                if (question != "SystemMsg/ExitAppMsg") return;
                // the exit question's texts; its OK ends the app
                box.m_TopicText = SceneParts.Label(go, "Title", "Exit");
                box.m_ContentText = SceneParts.Label(go, "Content", "Do you want to leave the game?");
                box.m_OKButtonText = SceneParts.Label(box.m_OKButton, "Label", "OK");
                box.m_NOButtonText = SceneParts.Label(box.m_NOButton, "Label", "NO");
                box.setPushBtnEventType(PushBtnEventType.ExitApp);
            };
        // Another player's profile (the winners' and friends' heads open it), closed by its exit button.
        prefabs.Add("SystemMsg/UserInfo(Dynamic)", "SocialPlayerInfoUI").Build = go => SceneParts.Button(go, "ExitButton", go, "OnExitClick");
        // The in-app web page (the native web view over the game), closed by its button.
        prefabs.Add("SystemMsg/WebWindow_Msg", "WebWindowMsg").Build = go => SceneParts.Button(go, "CloseButton", go, "CloseButton");
        // A tournament's prize (the lobby shows it after the tournament ended): the place, the coins and the gems won, and its OK,
        // which asks for the player's data again (the lobby's bar held the prize back until the message showed).
        prefabs.Add("SystemMsg/TourRewardMsg", "TourRewardHandler").Build = go =>
        {
            var box = go.GetComponent<TourRewardHandler>();
            box.m_RankLabel = SceneParts.Label(go, "Rank", "");
            box.m_CoinLabel = SceneParts.Label(go, "Coin", "");
            box.m_TicketLabel = SceneParts.Label(go, "Ticket", "");
            box.m_OKButton = SceneParts.Button(go, "OK", go, "PushOKBtnUIEvent");
            box.setPushBtnEventType(PushBtnEventType.UpdateMoney);
        };
    }
}
