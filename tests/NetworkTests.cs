// The network layer and the boot path: boot and the update check, login, resume/reconnect and the
// back key, the country flag, the sound switch, telemetry, system messages and the web window, the
// table-game lobby; and the rules these rest on, run through the game's own code on the server stand-in.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each fact starts its own boot through GameFixture, either Boot, BootToLobby with a named device,
/// or StartBoot where the boot must be left running. It then drives the game only by taps, keys and
/// pauses, and reads the requests, commands and singletons the game leaves behind. Any shared
/// setting a fact changes, such as the version, the culture, the country or the held keys, is put
/// back in a finally block, so the next fact sees it as before.
/// </summary>
public class NetworkTests
{
    // ------------------------------------------------------------------ boot

    [Fact]
    public void Boot_fetches_the_config_files_logs_in_and_loads_the_lobby()
    {
        // Boot is this fact's only action; every check after it reads what the boot left behind.
        GameFixture.Boot();

        // As the StartsWith and EndsWith checks read a request, it starts with the method and path
        // and ends with the status. A 200 answer for the file passes, while another status for the
        // same path does not.
        var requests = GameFixture.Requests();
        foreach (var file in new[] { "website.sc", "announce_status.sc", "flag.sc" })
            Assert.Contains(requests, r => r.StartsWith("GET /config/" + file) && r.EndsWith("200"));
        // Commands() yields (name, status) pairs, so each login-time command must appear answered
        // with status 0; the same command with any other status fails.
        foreach (var command in new[] { "LOGIN", "GET_USER_INFO", "GET_GAMES_INFO", "GET_PROMO_INFO", "GET_BANNER_INFO" })
            Assert.Contains((command, 0), GameFixture.Commands());
        // The announcement status is checked before InLobby, so a failure names the announcement
        // and not only the missing lobby.
        Assert.Equal(AnnounceStatus.Normal, AnnounceCtrl.Instance.m_Status);
        Assert.True(GameFixture.InLobby());
    }

    [Fact]
    public void A_client_older_than_the_stores_version_is_asked_to_update_and_not_now_goes_on_to_the_lobby()
    {
        // The version is saved here and put back in the finally block, so facts run after this one
        // boot with the usual version.
        string version = Host.Version;
        Host.Version = "0.9.0";      // below the store's latest version, the server's setting
        try
        {
            // StartBoot is followed by waits of its own here, because the boot halts on the update
            // question until it is answered.
            GameFixture.StartBoot("old-client-device");
            // The update box is told apart from any other two-button box by its text, fetched in
            // the current language the way the game shows it.
            string asked = MultLang.GetText(Txt.New_update_is_available_CouldUpdate);
            Msg2ButtonHandler box = null;
            // box is assigned inside the condition, so when the wait returns true it already holds
            // the matching handler for the tap below.
            Assert.True(Host.RunUntil(() => (box = UnityEngine.Object.FindObjectsOfType<Msg2ButtonHandler>().FirstOrDefault(b => b.m_ContentText.text == asked)) != null, 30f), "no update message");
            // The NO button is the "not now" answer; the lobby must then open within 60 seconds
            // without the update.
            Assert.True(UICamera.Click(box.m_NOButton));
            Assert.True(Host.RunUntil(GameFixture.InLobby, 60f), "the lobby did not open");
        }
        finally { Host.Version = version; }
    }

    // ------------------------------------------------------------------ login

    [Fact]
    public void A_guest_keeps_the_player_of_the_device_and_a_new_device_gets_another()
    {
        // The named device id makes this boot and the next one the same device. The server's
        // PlayerIds confirm that the player was created there and not only on the client.
        var server = GameFixture.BootToLobby("guest-device");
        string player = PlayerData.Instance.m_sAutoID;
        Assert.Contains(player, server.PlayerIds);

        // A second boot with the same id must find the same player id, since the guest is tied to
        // the device.
        GameFixture.BootToLobby("guest-device");
        Assert.Equal(player, PlayerData.Instance.m_sAutoID);

        // Boot without a device id runs as a device other than "guest-device". It must get a
        // player id different from before, and one the server also knows.
        GameFixture.Boot();
        Assert.NotEqual(player, PlayerData.Instance.m_sAutoID);
        Assert.Contains(PlayerData.Instance.m_sAutoID, server.PlayerIds);
    }

    [Fact]
    public void The_settings_Facebook_login_changes_the_guest_to_the_Facebook_player()
    {
        var server = GameFixture.Boot();
        string guest = PlayerData.Instance.m_sAutoID;
        // This is the baseline: the wait below needs both a LOGIN beyond it and the finished-login
        // flag before the new player is read.
        int logins = GameFixture.CommandCount("LOGIN");

        // OpenSettings taps the settings button and returns the panel, whose Facebook button
        // starts the social login.
        Assert.True(UICamera.Click(OpenSettings().m_FacebookButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("LOGIN") > logins && NetworkConnt.Instance.getIsCmdLoginEnd(), 30f), GameFixture.LastLines(10));
        // A player id unlike the guest's, known to the server, shows the session now belongs to
        // the Facebook account's player.
        Assert.NotEqual(guest, PlayerData.Instance.m_sAutoID);
        Assert.Contains(PlayerData.Instance.m_sAutoID, server.PlayerIds);
        Assert.Equal(dalverex.ark.SocialNetworks.FACEBOOK, LoginData.Instance.GetLastConnectType());
    }

    [Fact]
    public void The_settings_Facebook_login_on_a_day_first_device_takes_the_profiles_birthday()
    {
        GameFixture.Boot();
        Facebook.Unity.FB.SetBirthday("07/25/1990");   // the Graph API's month-first form
        int logins = GameFixture.CommandCount("LOGIN");
        // The culture is swapped only around the login and restored in finally before the
        // assertion, so a failed wait cannot leave later facts reading dates day first.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB");   // dates read day first
        try
        {
            Assert.True(UICamera.Click(OpenSettings().m_FacebookButton.gameObject));
            Assert.True(Host.RunUntil(() => GameFixture.CommandCount("LOGIN") > logins && NetworkConnt.Instance.getIsCmdLoginEnd(), 30f), GameFixture.LastLines(10));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        // Read day first, the string would take 25 as its month, which no calendar has. Only the
        // month-first reading yields this year, month and day.
        Assert.Equal(new DateTime(1990, 7, 25), PlayerData.Instance.m_DataBirthday);
    }

    [Fact]
    public void A_Facebook_login_whose_dialog_the_player_closes_offers_the_login_choice_and_keeps_the_guest()
    {
        GameFixture.Boot();
        string guest = PlayerData.Instance.m_sAutoID;
        // The count must stay at this baseline after the dialog is closed, showing that no LOGIN
        // command went out.
        int logins = GameFixture.CommandCount("LOGIN");
        Facebook.Unity.FB.LogOut();             // not signed in to Facebook on this device: the login opens its dialog,
        Facebook.Unity.FB.CancelNextLogin();    // which the player closes

        Assert.True(UICamera.Click(OpenSettings().m_FacebookButton.gameObject));
        // The guest-or-social choice is the game's answer to the closed dialog.
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<GuestOrFacebookButtonHandler>() != null, 5f), "no login choice; " + GameFixture.LastLines(10));
        // The client is also unchanged: the same guest id is kept and the Facebook flag stays off.
        Assert.Equal(logins, GameFixture.CommandCount("LOGIN"));
        Assert.Equal(guest, PlayerData.Instance.m_sAutoID);
        Assert.False(PlayerData.Instance.m_bIsFBLogin);
    }

    /// <summary>The lobby's settings button opens the settings panel.</summary>
    static ToolPanelUI OpenSettings()
    {
        // The button is found by path under SocialUIStarter; if the child is renamed, Find gives
        // null and .gameObject throws here instead of timing out.
        Assert.True(UICamera.Click(UnityEngine.Object.FindObjectOfType<SocialUIStarter>().transform.Find("ToolButton").gameObject));
        ToolPanelUI panel = null;
        // The condition captures the panel, so the instance found is returned without a second
        // search.
        Assert.True(Host.RunUntil(() => (panel = UnityEngine.Object.FindObjectOfType<ToolPanelUI>()) != null, 5f), "no settings panel");
        // Two more frames pass before the callers, who tap the panel's buttons straight after this
        // returns.
        Host.Step(2);
        return panel;
    }

    [Fact]
    public void The_settings_close_button_closes_the_panel_and_gives_the_lobby_back()
    {
        GameFixture.Boot();
        // The close button is the child named CloseButton on the panel's own transform.
        Assert.True(UICamera.Click(OpenSettings().transform.Find("CloseButton").gameObject));
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<ToolPanelUI>() == null, 5f), "the settings panel stayed open");
        // The panel being gone is not enough: the lobby must also count nothing as shown in front
        // of it.
        Assert.False(LobbyHost.Instance.GetIsSomethingShowInFront());
        // OpenSettings asserts on its own, so this call alone proves that closing left nothing
        // blocking a second panel.
        OpenSettings();   // and opens again
    }

    [Fact]
    public void The_settings_Twitter_login_signs_in_the_Twitter_account_and_logs_in_again()
    {
        GameFixture.Boot();
        int logins = GameFixture.CommandCount("LOGIN");
        // A finished Twitter login must set the Twitter flag and a screen name that is not empty.
        // The second check catches a flag set without the account's name.
        Assert.True(UICamera.Click(OpenSettings().m_TwitterButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("LOGIN") > logins && NetworkConnt.Instance.getIsCmdLoginEnd(), 30f), GameFixture.LastLines(10));
        Assert.True(PlayerData.Instance.m_bIsTwitterLogin);
        Assert.NotEqual(string.Empty, PlayerData.Instance.m_sTwitterScreenName);
        Assert.Equal(dalverex.ark.SocialNetworks.TWITTER, LoginData.Instance.GetLastConnectType());
    }

    [Fact]
    public void The_settings_WeChat_login_signs_in_the_WeChat_account_and_logs_in_again()
    {
        GameFixture.Boot();
        int logins = GameFixture.CommandCount("LOGIN");
        // As with Twitter, the WeChat flag must come with an open id that is not empty, and the
        // saved connect type must be WeChat.
        Assert.True(UICamera.Click(OpenSettings().m_WeChatButton.gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("LOGIN") > logins && NetworkConnt.Instance.getIsCmdLoginEnd(), 30f), GameFixture.LastLines(10));
        Assert.True(PlayerData.Instance.m_bIsWeChatLogin);
        Assert.NotEqual(string.Empty, PlayerData.Instance.m_sWeChatOpenId);
        Assert.Equal(dalverex.ark.SocialNetworks.WECHAT, LoginData.Instance.GetLastConnectType());
    }

    [Fact]
    public void A_WeChat_login_whose_token_the_service_refuses_offers_the_login_choice_and_keeps_the_guest()
    {
        GameFixture.Boot();
        string guest = PlayerData.Instance.m_sAutoID;
        int logins = GameFixture.CommandCount("LOGIN");
        // The refusal is set before the tap, so the login the button starts is the one refused.
        WeChatPlugin.RefuseNextToken();

        Assert.True(UICamera.Click(OpenSettings().m_WeChatButton.gameObject));
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<GuestOrFacebookButtonHandler>() != null, 5f), "no login choice; " + GameFixture.LastLines(10));
        // The count is unchanged and the guest id is kept, so the refused token never led to a
        // LOGIN command.
        Assert.Equal(logins, GameFixture.CommandCount("LOGIN"));
        Assert.Equal(guest, PlayerData.Instance.m_sAutoID);
        Assert.False(PlayerData.Instance.m_bIsWeChatLogin);
    }

    [Fact]
    public void After_a_failed_login_a_new_company_account_registers_and_logs_in()
    {
        GameFixture.Boot();
        int logins = GameFixture.CommandCount("LOGIN");
        // A failed sign-in brings up the login pop-up; its company-account button opens the account panel.
        NetworkConnt.Instance.SetLoginFailMsg(true);
        GuestOrFacebookButtonHandler popup = null;
        Assert.True(Host.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<GuestOrFacebookButtonHandler>()) != null, 5f), "no login pop-up");
        // IGSIDButton is found by name under the pop-up. The account panel is checked at once
        // after the tap, with no wait.
        Assert.True(UICamera.Click(popup.transform.Find("IGSIDButton").gameObject));
        var account = LoginMsg.Instance;
        Assert.True(account.m_IGSIDLoginPanel.activeInHierarchy);

        // The email is built from the current player id, so each run registers an address the
        // server does not already hold for another player.
        string email = "player" + PlayerData.Instance.m_sAutoID + "@example.com";
        // The inputs are set directly on their fields instead of being typed.
        account.m_AccountInput.value = email;
        account.m_PasswordInput.value = "secret-1";
        // RegisterButton must lead all the way in: a new LOGIN, the lobby and the finished-login
        // flag together.
        Assert.True(UICamera.Click(account.m_IGSIDLoginPanel.transform.Find("RegisterButton").gameObject));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("LOGIN") > logins && GameFixture.InLobby() && NetworkConnt.Instance.getIsCmdLoginEnd(), 30f), GameFixture.LastLines(10));
        // An IGSID that is not empty and an email equal to the one entered show the new account's
        // data came back.
        Assert.NotEqual(string.Empty, PlayerData.Instance.m_sIGSID);
        Assert.Equal(email, PlayerData.Instance.m_sDALVEREXEmail);
        // the company account is the login in force, and the next launch's (LoginData's saved network)
        Assert.True(PlayerData.Instance.m_bIsDALVEREXLogin);
        Assert.Equal(dalverex.ark.SocialNetworks.DALVEREX, LoginData.Instance.GetLastConnectType());
    }

    [Fact]
    public void After_a_failed_login_the_login_choice_names_the_failure_and_its_guest_button_logs_the_guest_in_again()
    {
        GameFixture.Boot();
        string guest = PlayerData.Instance.m_sAutoID;
        int logins = GameFixture.CommandCount("LOGIN");
        // This is the same failed-login trigger as the fact above; the pop-up must appear within 5
        // seconds.
        NetworkConnt.Instance.SetLoginFailMsg(true);
        GuestOrFacebookButtonHandler popup = null;
        Assert.True(Host.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<GuestOrFacebookButtonHandler>()) != null, 5f), "no login pop-up");
        // One frame lets the pop-up fill its topic text before it is read.
        Host.Step();
        Assert.Equal(MultLang.GetText(Txt.Login_Error), popup.m_TopicText.text);
        // The second check keeps the first from passing when the localized text and the label are
        // both empty.
        Assert.NotEqual(string.Empty, popup.m_TopicText.text);

        // On this pop-up the NO button is the guest button; it must send a new LOGIN and bring the
        // lobby back.
        Assert.True(UICamera.Click(popup.m_NOButton));
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("LOGIN") > logins && GameFixture.InLobby() && NetworkConnt.Instance.getIsCmdLoginEnd(), 30f), GameFixture.LastLines(10));
        // After the login the pop-up must be gone, and the player id must still be the guest's.
        Assert.Null(UnityEngine.Object.FindObjectOfType<GuestOrFacebookButtonHandler>());
        Assert.Equal(guest, PlayerData.Instance.m_sAutoID);
    }

    [Fact]
    public void A_launch_whose_saved_company_account_the_server_refuses_offers_the_login_choice_and_its_guest_logs_in()
    {
        // The first boot creates the guest on this device id; the later StartBoot with the same id
        // must come back to it.
        GameFixture.BootToLobby("refused-company-device");
        string guest = PlayerData.Instance.m_sAutoID;
        // The device's saved login: a company account the server does not know.
        LoginData saved = LoginData.Instance;
        // The account and the AES-encoded password go under the record keys LoginData itself uses.
        // The last connect type is set, so the next launch tries this account instead of the
        // guest.
        saved.SaveLocalFlag(saved.RecordString[(int)LoginData.RecordID.DALVEREX_Account], "unknown-account@example.com");
        saved.SaveLocalFlag(saved.RecordString[(int)LoginData.RecordID.DALVEREX_Password], BaseFunc.encodeAES("secret-1"));
        saved.SaveLastConnectType(dalverex.ark.SocialNetworks.DALVEREX);

        GameFixture.StartBoot("refused-company-device");
        GuestOrFacebookButtonHandler popup = null;
        Assert.True(Host.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<GuestOrFacebookButtonHandler>()) != null, 30f), "no login choice; " + GameFixture.LastLines(10));
        // The game is still in the Boot scene, and the LOGIN count is zero at this point: the
        // refusal is met before the lobby.
        Assert.Equal("Boot", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameFixture.CommandCount("LOGIN"));
        // One frame for the topic text, as in the fact above.
        Host.Step();
        Assert.Equal(MultLang.GetText(Txt.Login_Error), popup.m_TopicText.text);
        // on the boot's message layer, with nothing thrown
        Assert.Same(GameObject.FindGameObjectWithTag("Message").transform, popup.transform.parent);
        // No exception may be logged while the choice was raised during boot.
        GameFixture.NoExceptionLogged();

        // NO is the guest button; the lobby must open with the first boot's player id.
        Assert.True(UICamera.Click(popup.m_NOButton));
        Assert.True(Host.RunUntil(() => GameFixture.InLobby() && NetworkConnt.Instance.getIsCmdLoginEnd(), 60f), GameFixture.LastLines(10));
        Assert.Equal(guest, PlayerData.Instance.m_sAutoID);
    }

    // ------------------------------------------------------------------ resume and reconnect

    [Fact]
    public void Coming_back_after_ten_minutes_in_the_background_logs_in_again_and_reopens_the_lobby()
    {
        GameFixture.Boot();
        int logins = GameFixture.CommandCount("LOGIN");

        // The private time is written between the pause and the resume. The resume then sees a
        // background time eleven minutes old, more than the ten minutes in the fact's name.
        Host.Pause(true);
        // The app stays in the background for eleven minutes.
        typeof(AppActiveStatus).GetField("m_dateTimeWhenGotoBackground", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(AppActiveStatus.MonoRef, DateTime.UtcNow.AddMinutes(-11));
        Host.Pause(false);

        // The reconnect must pass through LoadingScene within 5 seconds of the resume.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "LoadingScene", 5f), "no reconnect through the loading scene");
        Assert.True(Host.RunUntil(() => GameFixture.InLobby() && GameFixture.CommandCount("LOGIN") > logins, 60f), GameFixture.LastLines(10));
        // Skip keeps only the commands after the last LOGIN, so the GET_USER_INFO found belongs to
        // the reconnect and not to the boot. For example, with [LOGIN, GET_USER_INFO, …, LOGIN,
        // GET_USER_INFO] only the last two count.
        Assert.Contains(("GET_USER_INFO", 0), GameFixture.Commands().Skip(GameFixture.Commands().FindLastIndex(c => c.Name == "LOGIN")));
    }

    [Fact]
    public void The_back_key_in_the_lobby_asks_whether_to_leave_the_app()
    {
        GameFixture.Boot();
        // Two seconds let the lobby finish starting before the key is pressed.
        Host.Run(2f);
        // The key is cleared in finally, so a failed step leaves no Escape held for the next fact.
        Host.KeysHeld.Add(KeyCode.Escape);
        try { Host.Step(2); }
        finally { Host.KeysHeld.Clear(); }
        // The message shown must be the exit question, told by the prefix of its object name.
        Assert.True(SystemMessageControl.IsMsgShow && SystemMessageControl.MsgGameObject.name.StartsWith("ExitAppMsg"), GameFixture.LastLines(5));

        // No: the question closes and the lobby goes on.
        Assert.True(UICamera.Click(SystemMessageControl.MsgGameObject.GetComponent<Msg2ButtonHandler>().m_NOButton));
        // The wait ends once no two-button box with that prefix remains.
        Assert.True(Host.RunUntil(() => !UnityEngine.Object.FindObjectsOfType<Msg2ButtonHandler>().Any(m => m.name.StartsWith("ExitAppMsg")), 5f), "the exit question stayed");
        Assert.True(GameFixture.InLobby());
    }

    [Fact]
    public void The_exit_questions_OK_ends_the_app()
    {
        GameFixture.Boot();
        Host.Run(2f);
        Host.KeysHeld.Add(KeyCode.Escape);
        try { Host.Step(2); }
        finally { Host.KeysHeld.Clear(); }
        // The exit question is read straight from SystemMessageControl; its text must not be
        // empty.
        var box = SystemMessageControl.MsgGameObject.GetComponent<Msg2ButtonHandler>();
        Assert.StartsWith("ExitAppMsg", box.name);
        Assert.NotEqual(string.Empty, box.m_ContentText.text);

        // The engine's host ends its run (a test's next boot starts the engine afresh).
        Assert.False(Host.QuitRequested);
        // QuitRequested was false just above, so the true below comes from this OK tap.
        Assert.True(UICamera.Click(box.m_OKButton));
        Assert.True(Host.QuitRequested, "the app did not end");
    }

    // ------------------------------------------------------------------ country flag

    [Fact]
    public void A_device_in_Japan_gets_the_flag_of_Japan()
    {
        // The reported country is restored in finally together with a fresh
        // DeviceInformation.Init, so later facts read the device's own country again.
        string country = Device.AndroidActivity.Country;
        Device.AndroidActivity.Country = "JP";      // the country the device reports at login
        try
        {
            GameFixture.Boot();
            DeviceInformation.Init();                // the device's facts, read once a run, as a device starting in Japan reads them
            // The second boot on the same device logs in with the country Init has just re-read.
            GameFixture.BootToLobby(Host.DeviceId);
            // The expected sprite comes from FlagCtrl's own mapping for "JP", so the check does
            // not hard-code a sprite name.
            Assert.Equal(FlagCtrl.Instance.GetFlagNameByCode("JP"), LobbyTests.OpenContest().m_RaceItem.m_FlagUISprite.spriteName);
        }
        finally
        {
            Device.AndroidActivity.Country = country;
            DeviceInformation.Init();
        }
    }

    // ------------------------------------------------------------------ audio

    [Fact]
    public void The_settings_sound_switch_stops_the_lobby_music_and_starts_it_again()
    {
        GameFixture.Boot();
        var music = MainGameAudioManager.Instance.LobbyBgAudio;
        // The lobby music must be playing within 10 seconds before the switch is tried.
        Assert.True(Host.RunUntil(() => music.isPlaying, 10f), "no lobby music");
        var sound = OpenSettings().m_MusicSwitch;
        // The switch acts at once: the music stops and SoundSwitch turns false right after the
        // tap, with no wait.
        Assert.True(UICamera.Click(sound.gameObject));
        Assert.False(music.isPlaying);
        Assert.False(MainGameAudioManager.Instance.SoundSwitch);
        // A second tap on the same switch starts the music again.
        Assert.True(UICamera.Click(sound.gameObject));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void The_sound_switched_off_stays_off_when_the_app_starts_again()
    {
        // The named device makes the second boot the same device, so it reads the switch saved by
        // this one.
        GameFixture.BootToLobby("sound-off-device");
        var music = MainGameAudioManager.Instance.LobbyBgAudio;
        Assert.True(Host.RunUntil(() => music.isPlaying, 10f), "no lobby music");
        Assert.True(UICamera.Click(OpenSettings().m_MusicSwitch.gameObject));
        Assert.False(music.isPlaying);

        GameFixture.BootToLobby("sound-off-device");
        // the lobby built its machine menu from the user data, where it starts its music as the switch allows
        Assert.True(Host.RunUntil(() => MachineStartMenu.Instance != null && MachineStartMenu.Instance.m_MachineMenuBuilder.GetGameIconControlAt(0) != null, 10f), "no machine menu");
        // One extra second gives the music time to start if the lobby were going to start it.
        Host.Run(1f);
        Assert.False(MainGameAudioManager.Instance.LobbyBgAudio.isPlaying, "the music plays with the sound off");
    }

    // ------------------------------------------------------------------ telemetry and logs

    [Fact]
    public void The_last_session_is_reported_at_the_next_login()
    {
        GameFixture.BootToLobby("session-device");
        Host.Pause(true);               // the session's end is saved
        // No session report is sent before the next login.
        Assert.Equal(0, GameFixture.CommandCount("SEND_SESSION_LENGTH"));

        // The next boot on the same device must send the saved session with status 0.
        GameFixture.BootToLobby("session-device");
        Assert.Contains(("SEND_SESSION_LENGTH", 0), GameFixture.Commands());
    }

    // ------------------------------------------------------------------ system messages

    [Fact]
    public void A_new_player_sees_the_servers_news_in_the_lobby_and_closes_it()
    {
        GameFixture.Boot();
        // The lobby shows the server's pop-ups (its news and adverts) one at a time, in the order their replies arrive.
        Assert.True(Host.RunUntil(() => SystemMessageControl.IsMsgShow, 10f), "no news shown");
        // The news is a one-button box, so its handler is MsgButtonHandler.
        var box = SystemMessageControl.MsgGameObject.GetComponent<MsgButtonHandler>();
        // The news box, shown once the server's pop-ups had come.
        Assert.StartsWith("NewsMsg", box.name);
        // At least one pop-up command must have been answered with status 0.
        Assert.True(GameFixture.Answered("GET_POPUP_INFO", 0) || GameFixture.Answered("GET_ADV_INFO", 0));

        Assert.True(UICamera.Click(box.m_OKButton));
        // Closing passes when no message is shown, or when another box has taken this one's place,
        // since the lobby shows its pop-ups one after another.
        Assert.True(Host.RunUntil(() => !SystemMessageControl.IsMsgShow || SystemMessageControl.MsgGameObject.GetComponent<MsgButtonHandler>() != box, 5f), "the news stayed open");
    }

    [Fact]
    public void The_unexpected_error_message_shows_its_text_and_its_OK_logs_in_again()
    {
        GameFixture.Boot();
        int logins = GameFixture.CommandCount("LOGIN");

        // The message is opened directly, given the lobby's DisconnectPanel object.
        SystemMessageControl.SystemUnexpectedMsgShow(LobbyHost.Instance.DisconnectPanel.gameObject);
        // The null check makes a missing message fail the assertion with its text instead of
        // throwing.
        var box = SystemMessageControl.MsgGameObject == null ? null : SystemMessageControl.MsgGameObject.GetComponent<MsgButtonHandler>();
        Assert.True(box != null && box.m_ContentText.text == MultLang.GetText(Txt.Content_UnexpectedMsg), "no unexpected-error message");

        Assert.True(UICamera.Click(box.m_OKButton));
        // OK must log in again: a new LOGIN and the lobby within 60 seconds.
        Assert.True(Host.RunUntil(() => GameFixture.InLobby() && GameFixture.CommandCount("LOGIN") > logins, 60f), GameFixture.LastLines(10));
    }

    [Fact]
    public void The_event_banner_opens_the_servers_page_in_the_web_window_which_closes_with_the_page()
    {
        GameFixture.Boot();
        // Single needs exactly one embedded-web banner among the server's; none or two make it
        // throw.
        var page = NetworkConnt.s_BannerIconInfoList.Single(b => b.m_BtnLinkType == BannerIconInfo.BtnLinkType.web_embeded);
        var banners = BannerIconCtrl.Instance;
        // Each swipe to the left shows the next banner, up to the event banner's place among the server's.
        for (int i = 0; i < NetworkConnt.s_BannerIconInfoList.IndexOf(page); i++)
        {
            // Each 100-point drag to the left moves on one banner. A page at index 2 takes two
            // drags; one at index 0 takes none.
            Assert.True(UICamera.Drag(banners.m_DragArea, new Vector2(-100, 0)));
            // 1.5 seconds after each drag let the slide end before the next one.
            Host.Run(1.5f);
        }
        // The URL count is taken before the tap, so only a page opened by this tap is counted.
        int shown = NativeWebView.ShownUrls.Count;
        Assert.True(UICamera.Click(banners.m_DragArea));
        Assert.True(Host.RunUntil(() => NativeWebView.ShownUrls.Count > shown, 5f), "no web page; " + GameFixture.LastLines(5));
        Assert.Equal(page.m_sBtnLink, NativeWebView.ShownUrls.Last());
        // the page closed (as the player closes it): the window goes
        Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<WebWindowMsg>() == null, 5f), "the web window stayed");
    }

    // ------------------------------------------------------------------ rules these rest on

    [Fact]
    public void A_command_the_server_does_not_know_disconnects_with_its_code_is_reported_and_the_message_logs_in_again()
    {
        GameFixture.Boot();
        int logins = GameFixture.CommandCount("LOGIN");

        // An unknown command name is sent under CMD.DEFAULT; the game must load DisConnectScene in
        // answer.
        NetworkConnt.Instance.sendCmd(CMD.DEFAULT, "{\"cmd\":\"NO_SUCH_COMMAND\"}", CmdData.LEVEL.NORMAL);
        Assert.True(Host.RunUntil(() => SceneManager.GetSceneByName("DisConnectScene").isLoaded, 10f), "no lost-connection message");
        // The expected code is the server-error type, plus the command's value times 10000, plus
        // 2, as a string. A command value of 3, for example, would add 30000.
        Assert.Equal(((int)ErrorType.GameSeverReturnErr + (int)CMD.DEFAULT * 10000 + 2).ToString(), NetworkConnt.Instance.m_sErrorCode);

        // Going to the background sends the queued error report.
        Host.Pause(true);
        // The report must go out while the app is paused; the resume follows.
        Assert.True(Host.RunUntil(() => GameFixture.CommandCount("SEND_ERROR_LOG") > 0, 10f), "no error report");
        Host.Pause(false);

        // The message handler is taken from the roots of DisConnectScene, not from a search of
        // every scene.
        var message = SceneManager.GetSceneByName("DisConnectScene").GetRootGameObjects()
            .Select(go => go.GetComponent<MsgButtonHandler>()).First(h => h != null);
        Assert.True(UICamera.Click(message.m_OKButton));
        Assert.True(Host.RunUntil(() => GameFixture.InLobby() && GameFixture.CommandCount("LOGIN") > logins, 60f), GameFixture.LastLines(10));
        // After the new login, DisConnectScene must be unloaded.
        Assert.False(SceneManager.GetSceneByName("DisConnectScene").isLoaded);
    }

    // ------------------------------------------------------------------ table-game lobby (entered through the loading scene)

    [Fact]
    public void The_table_game_lobby_loads_through_the_loading_scene_and_lists_the_servers_table_games_by_name()
    {
        GameFixture.Boot();
        System.Collections.IList served = null;     // the server's table games
        // The event fills served with the list the server sent. The handler is removed in finally,
        // so it does not outlive this fact.
        EventHandler listen = (s, e) => served = ((NetworkConnt.ReceiveDataArgs)e).m_ListData;
        NetworkConnt.Instance.ReceiveTableGamesInfoEvent += listen;
        try
        {
            // TableGameButton is a child of LobbyHost.
            Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("TableGameButton").gameObject));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "LoadingScene", 5f), "no loading scene");
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "TableGameLobby" && TableGameMenu.Instance != null
                && TableGameMenu.Instance.m_Items.Count > 0, 30f), GameFixture.LastLines(10));
        }
        finally { NetworkConnt.Instance.ReceiveTableGamesInfoEvent -= listen; }
        Assert.Contains(("GET_USER_INFO", 0), GameFixture.Commands());
        // Names are compared in order: each item's name must equal the game_name of the server
        // entry in the same place, so a missing, extra or reordered game fails.
        Assert.Equal(served.Cast<System.Collections.IDictionary>().Select(g => Convert.ToString(g["game_name"])), TableGameMenu.Instance.m_Items.Select(i => i.name));
    }

    [Fact]
    public void The_back_key_in_the_table_game_lobby_goes_back_to_the_lobby()
    {
        GameFixture.Boot();
        Assert.True(UICamera.Click(LobbyHost.Instance.transform.Find("TableGameButton").gameObject));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "TableGameLobby" && TableGameMenu.Instance != null
            && TableGameMenu.Instance.m_Items.Count > 0, 30f), GameFixture.LastLines(10));
        Host.KeysHeld.Add(KeyCode.Escape);
        try { Host.Step(2); }
        finally { Host.KeysHeld.Clear(); }
        // Unlike the lobby, where Escape brings the exit question, here no message may open, and
        // the lobby must come back within 30 seconds.
        Assert.False(SystemMessageControl.IsMsgShow, "a message was opened: " + GameFixture.LastLines(5));
        Assert.True(Host.RunUntil(() => GameFixture.InLobby(), 30f), GameFixture.LastLines(10));
    }
}
