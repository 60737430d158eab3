/*
 * Exercises the main menu scene: the start-up panel state, header values read from PlayerPrefs,
 * panel toggles, ad and URL calls, the in-app unlock, the sign-in and lost-connection paths, and
 * the menu camera and turntable motion. Outside effects such as ads, opened URLs, quitting and
 * video playback are checked by counting matching log lines with Lines. Private fields are read
 * through reflection where a test needs internal progress.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Menu_opens_on_the_login_panel_with_the_header_from_the_prefs()
    {
        Assert.True(Shown("FBPanel") && Shown("MainMenu"));
        Assert.False(Shown("GunSelection") || Shown("ConnectionLostPanel"));
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on while the menu runs.
        Assert.Equal(-1, Screen.sleepTimeout);
        Assert.Equal("Guest", TextOf("playerNameText"));

        // With no NickName pref the header shows Guest. After the prefs change it updates within
        // 0.05 s, so the header is read again rather than set only once.
        PlayerPrefs.SetString("NickName", "Zed");
        PlayerPrefs.SetInt("CashEarned", 120);
        PlayerPrefs.SetInt("MatchesWon", 4);
        Do("wait 0.05");
        Assert.Equal(new[] { "Zed", "$120", "4" }, new[] { TextOf("playerNameText"), TextOf("CashEarnedText"), TextOf("MatchesWon") });
    }

    [Fact] // Continue opens gun selection once, not on every later menu load
    public void Continue_opens_gun_selection_only_on_the_next_menu_load()
    {
        // Continue from the match opens gun selection on the next menu load only; a later return
        // through Home lands on the login panel again.
        Do("click StartMatch", "wait 0.5", "click Continue", "wait 0.1");
        Assert.True(Shown("GunSelection"));
        Assert.False(Shown("FBPanel"));
        Do("click StartMatch", "wait 0.5", "click Home", "wait 0.1");
        Assert.False(Shown("GunSelection"));
        Assert.True(Shown("FBPanel"));
    }

    [Fact]
    public void NameNext_stores_the_nickname_and_NameBack_closes_the_panel()
    {
        // NameNext stores the name, sets NameSet to 1 and closes the panel.
        Do("click ChangeNameButton", "set nameValue Ann", "click NameNext");
        Assert.Equal("Ann", PlayerPrefs.GetString("NickName"));
        Assert.Equal(1, PlayerPrefs.GetInt("NameSet"));
        Assert.False(Shown("NickNamePanel"));
        Do("click ChangeNameButton");
        Assert.True(Shown("NickNamePanel"));
        Do("click NameBack");
        Assert.False(Shown("NickNamePanel"));
    }

    [Fact]
    public void Volume_slider_sets_the_sound_controller_volume()
    {
        Do("set mainSlider 0.3");
        // Exact float equality: the slider value is passed through to the volume unchanged.
        Assert.Equal(0.3f, Find("SoundController").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Panels_open_and_close_with_an_ad_where_the_menu_shows_one()
    {
        Do("click Play");
        Assert.True(Shown("GunSelection"));
        Do("click GunsBack");
        Assert.False(Shown("GunSelection"));
        // MainBack shows one ad, and an open-close pair on settings adds a second; the leaderboard
        // toggle adds none.
        Do("click MainBack");
        Assert.True(Shown("FBPanel"));
        Assert.Equal(1, Lines("Advertisement.Show: video ad"));
        Do("click SettingButton");
        Assert.True(Shown("settingPanel"));
        Do("click SettingButton");
        Assert.False(Shown("settingPanel"));
        Assert.Equal(2, Lines("Advertisement.Show: video ad"));
        Do("click ShowLb");
        Assert.True(Shown("lbPanel"));
        Do("click ShowLb");
        Assert.False(Shown("lbPanel"));
    }

    [Fact]
    public void Rate_more_games_and_privacy_open_their_urls()
    {
        Do("click RateUs");
        Assert.True(Shown("ratePanel"));
        // Each of the three links is opened exactly once across the sequence, and the No buttons
        // only close their panels.
        Do("click RateYes", "click MoreGames");
        Assert.False(Shown("ratePanel"));
        Assert.True(Shown("MoreGamesPanel"));
        Do("click MoreNo", "click MoreGames", "click MoreYes", "click PrivacyPolicyFunction", "click RateUs", "click RateNo");
        Assert.False(Shown("MoreGamesPanel") || Shown("ratePanel"));
        Assert.Equal(1, Lines("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.sniper"));
        Assert.Equal(1, Lines("Application.OpenURL https://play.google.com/store/apps/developer?id=Example+Studio"));
        Assert.Equal(1, Lines("Application.OpenURL http://studio.example/privacy.html"));
    }

    [Fact]
    public void Exit_shows_its_panel_and_an_ad_and_quits_on_yes()
    {
        Do("click ExitFunction");
        Assert.True(Shown("exitPanel"));
        Assert.Equal(1, Lines("Advertisement.Show: video ad"));
        Do("click ExitNo");
        Assert.False(Shown("exitPanel"));
        Assert.Equal(0, Lines("Application.Quit"));
        Do("click ExitFunction", "click ExitYes");
        Assert.Equal(1, Lines("Application.Quit"));
    }

    [Fact]
    public void Tutorial_plays_the_video()
    {
        Do("click ShowTutorial");
        Assert.Equal(1, Lines("Handheld.PlayFullScreenMovie Video.mp4"));
    }

    [Fact]
    public void Unlock_all_is_refused_unpaid_and_when_paid_unlocks_and_removes_ads()
    {
        // An unpaid purchase logs the refusal, closes the panel and unlocks nothing.
        Do("click UnlockAllButton", "click Buy");
        Assert.Equal(1, Lines("Store: unlock_all not paid"));
        Assert.False(Shown("UnlockAllPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockGun1"));
        Do("click UnlockAllButton", "click UnlockallBack");
        Assert.False(Shown("UnlockAllPanel"));
        // The paid answer is shared state on IAPButton, so finally resets it even if a step
        // throws, keeping later tests on the unpaid path.
        try
        {
            IAPButton.StoreAnswersPaidInTests(true);
            // ExitFunction shows an ad in the exit test; here the RemoveAds flag set by the
            // purchase suppresses it, hence the zero count below.
            Do("click UnlockAllButton", "click Buy", "click ExitFunction");
        }
        finally { IAPButton.StoreAnswersPaidInTests(false); }
        foreach (var key in new[] { "UnlockGun1", "UnlockGun2", "UnlockGun3", "UnlockGun4", "RemoveAds" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal(0, Lines("Advertisement.Show: video ad"));
    }

    [Fact]
    public void Signed_in_menu_skips_login_and_asks_for_name_and_picture_once()
    {
        SignIn();
        // After 1 s signed in, the login panel is skipped, and the name and picture steps each log
        // exactly once rather than repeatedly.
        Do("wait 1");
        Assert.False(Shown("FBPanel"));
        Assert.Equal(1, Lines("Ann"));
        Assert.Equal(1, Lines("this is calling"));
        Assert.Equal(100, Find("profilepic").GetComponent<UnityEngine.UI.Image>().sprite.texture.width);
    }

    [Fact]
    public void Lost_connection_shows_the_notice_once_and_continue_reconnects()
    {
        HumanMatch();
        // drop cuts the connection mid-match. Continuing reconnects through loading to the network
        // panel, and the notice does not come back on the next menu load.
        Do("drop", "wait 0.2");
        Assert.True(Shown("ConnectionLostPanel"));
        Do("click ConnectionLostContinue");
        Assert.True(Shown("LoadingPanel"));
        Do("wait 0.5");
        Assert.True(Shown("NetworkPanel"));
        Do("click Home", "wait 0.1");
        Assert.False(Shown("ConnectionLostPanel"));
    }

    [Fact]
    public void StartMatch_loads_the_match_and_a_web_link_opens_its_url()
    {
        // StartMatch swaps the menu scene for the match scene.
        Do("click StartMatch");
        Assert.NotNull(Find("NetworkManager"));
        Assert.Null(Find("MainMenuScript"));
        // A link of type Web opens its ResourceToLoad as a URL.
        var link = new GameObject("Web").AddComponent<OnClickLoadSomething>();
        link.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Web;
        link.ResourceToLoad = "http://studio.example/";
        link.OnClick();
        Assert.Equal(1, Lines("Application.OpenURL http://studio.example/"));
    }

    [Fact]
    public void Menu_camera_flies_round_the_waypoints_and_the_turntable_turns()
    {
        var cam = Find("MenuCamera").GetComponent<FlyCam>();
        var field = typeof(FlyCam).GetField("currentWaypoint", BindingFlags.NonPublic | BindingFlags.Instance);
        string visited = "";
        // Records each change of waypoint index, for at most 1200 steps of 0.05 s (60 s), until
        // the record ends in 0,1,2,3,0, which shows four waypoints visited in order and a wrap
        // back to the first.
        for (int i = 0; i < 1200 && !visited.EndsWith("01230"); i++)
        {
            var w = field.GetValue(cam).ToString();
            if (!visited.EndsWith(w)) visited += w;
            Do("wait 0.05");
        }
        Assert.EndsWith("01230", visited);

        float yaw = Find("Turntable").transform.eulerAngles.y;
        Do("wait 1");
        // The turntable turns 90° per second; modulo 360 keeps the expected value in the 0 to 360
        // range that eulerAngles reports.
        Assert.Equal((yaw + 90) % 360, Find("Turntable").transform.eulerAngles.y, 1);
    }
}
