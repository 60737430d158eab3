/*
 * Drives the multiplayer match scene through scripted steps passed to Do, then checks panels,
 * PlayerPrefs, object positions, counted log lines and Photon room state. Each test builds its own
 * route into a match: most start from HumanMatch or AIMatch, and the rest click through StartMatch
 * and the room buttons. Timing is part of what is tested. Waits are placed just before and just
 * after timed events such as the AI joining, the round-end panels and the fence changes, so
 * changing a wait can flip an assertion. Me and On read the local player, which is found by its
 * myPlayer tag.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Looked up afresh on each access rather than cached, so it returns whichever tagged player
    /// object exists at that moment.
    /// </summary>
    static GameObject Me => GameObject.FindGameObjectWithTag("myPlayer");
    /// <summary>
    /// True only when the local player's component of type T is enabled; used to check that a role
    /// change left the movement and combat scripts on.
    /// </summary>
    static bool On<T>() where T : Behaviour => Me.GetComponent<T>().enabled;

    [Fact]
    public void Match_connects_behind_the_loading_panel_and_at_once_when_connected()
    {
        Do("click StartMatch");
        // The loading panel must appear at once on the click, before any wait has passed.
        Assert.True(Shown("LoadingPanel"));
        Do("wait 0.1");
        // After 0.1 s the connection is up and the network panel has replaced the loading panel.
        Assert.True(Shown("NetworkPanel"));
        Assert.False(Shown("LoadingPanel"));
        // When the connection is already up, returning from Home reaches the network panel within
        // 0.05 s, half of the first wait.
        Do("click Home", "click StartMatch", "wait 0.05");
        Assert.True(Shown("NetworkPanel"));
    }

    [Fact]
    public void Room_list_shows_the_open_rooms()
    {
        // Alpha exists before the scene connects and Beta is added afterwards, so the list must
        // hold rooms present at join time as well as rooms added later.
        Do("room Alpha 3", "click StartMatch", "wait 0.1", "room Beta 1");
        var list = Find("RoomList").GetComponent<UnityEngine.UI.InputField>().text;
        // Each entry ends in a newline, and matching with it ties the check to the end of a line.
        Assert.Contains("Alpha\n", list);
        Assert.Contains("Beta\n", list);
    }

    [Fact]
    public void Random_match_alone_brings_the_AI_after_15_s_and_starts_as_shooter()
    {
        Do("click StartMatch", "wait 0.5", "set RoundsField 2", "click JoinRandomRoomCustom", "wait 0.5");
        // With no open room to join, the player waits alone on the random-wait panel instead of
        // the main room view.
        Assert.True(Shown("RandomWaitPanel"));
        Assert.False(Shown("MainRoomObj"));
        Assert.Equal(5, Prop("rounds"));
        Assert.Equal(0, Prop("roundsPlayed"));
        // The join click is followed by 0.5 s, so 13 more seconds reaches 13.5 s, before the AI
        // arrives, and 2 more reaches 15.5 s, just past the 15 s mark.
        Do("wait 13");
        Assert.Null(Find("AI(Clone)"));
        Do("wait 2");
        // The AI appears at SpawnPoint3, while the local player, as shooter, stands at
        // SpawnPoint0.
        Assert.Equal(Find("SpawnPoint3").transform.position, Find("AI(Clone)").transform.position);
        Assert.Contains("Player 2 Joined", TextOf("MessageToShow"));
        // Once the AI fills the room, the room must be both closed and hidden so that no human can
        // join a match already in play.
        Assert.False(PhotonNetwork.room.IsOpen || PhotonNetwork.room.IsVisible);
        Assert.False(Shown("RandomWaitPanel") || Shown("NetworkPanel"));
        Assert.True(Shown("GamePlayPanel") && Shown("shootbtn") && Shown("zoombtn") && Shown("FPSCamera") && Shown("GunView"));
        // Shooter role: the shoot and zoom controls are shown and the runner's jump and sprint
        // buttons are hidden.
        Assert.False(Shown("JumpBtn") || Shown("SprintBtn"));
        Assert.Equal(Find("SpawnPoint0").transform.position, Me.transform.position);
        Assert.True(On<CharacterMotor>() && On<FPSInputController>() && On<GunHanddle>() && On<FPSController>() && On<NetworkCharacter>() && On<DamageManager>());
    }

    [Fact]
    public void Random_match_joins_an_open_room_and_starts_as_runner()
    {
        Do("room Alpha 3", "click StartMatch", "wait 0.5", "click JoinRandomRoomCustom", "wait 0.5");
        // Alpha is the only open room, so a random join must land in it, and this client becomes a
        // guest rather than the master.
        Assert.Equal("Alpha", PhotonNetwork.room.Name);
        Assert.False(PhotonNetwork.isMasterClient);
        // The guest's round count is 3, the same as the room it joined.
        Assert.Equal(3, NetworkCharacter.instance.matchRounds);
        // The joining player spawns at SpawnPoint1 as runner, with the movement buttons on and
        // every shooting control and the sniper rifle's GunMecanim off.
        Assert.Equal(Find("SpawnPoint1").transform.position, Me.transform.position);
        Assert.True(Shown("JumpBtn") && Shown("SprintBtn"));
        Assert.False(Shown("shootbtn") || Shown("zoombtn") || Shown("thirdPersonGun"));
        Assert.False(Find("SniperRifle").GetComponent<GunMecanim>().enabled);
    }

    [Fact]
    public void Private_room_is_made_by_name_unless_the_name_is_taken()
    {
        // Den already exists, so creating a room with that name must fail and show
        // CreateFailedText; Lair is free, so the second try succeeds.
        Do("room Den 1", "click StartMatch", "wait 0.5", "click CreatePrivateRoomButton");
        Assert.True(Shown("CreateRoomPanel"));
        Assert.False(Shown("MainRoomObj"));
        Do("set privateRoomName Den", "click CreatePrivateRoom", "wait 0.1");
        Assert.True(Shown("CreateFailedText"));
        Do("set privateRoomName Lair", "click CreatePrivateRoom", "wait 0.1");
        Assert.True(Shown("waitingPanel"));
        Assert.False(Shown("CreateRoomPanel"));
        Assert.Equal("Lair", TextOf("RoomNameShowText"));
        // The private room is created invisible, which keeps it out of the room list and away from
        // random joins.
        Assert.False(PhotonNetwork.room.IsVisible);
        Do("click CreateBack");
        Assert.True(Shown("MainRoomObj"));
    }

    [Fact]
    public void Private_room_is_joined_by_its_code_or_the_failure_shown()
    {
        Do("room Kit 3", "click StartMatch", "wait 0.5", "click JoinPrivateRoomButton");
        Assert.True(Shown("JoinRoomPanel"));
        // Nope names no room, so the join fails and JoinFailedText is shown; JoinBack then returns
        // to the main room view.
        Do("set privateRoomCode Nope", "click JoinPrivateRoom", "wait 0.1");
        Assert.True(Shown("JoinFailedText"));
        Do("click JoinBack");
        Assert.False(Shown("JoinRoomPanel"));
        Assert.True(Shown("MainRoomObj"));
        // The code is the room name itself: entering Kit joins the Kit room and spawns the local
        // player.
        Do("set privateRoomCode Kit", "click JoinPrivateRoom", "wait 0.5");
        Assert.Equal("Kit", PhotonNetwork.room.Name);
        Assert.NotNull(Me);
    }

    [Fact]
    public void Match_hides_fences_and_chats_in_the_room_channel()
    {
        // Chat lines take their name from the NickName pref and have the form name, " : ", text,
        // newline.
        PlayerPrefs.SetString("NickName", "Ann");
        HumanMatch();
        Assert.Contains("Ann : Joined\n", TextOf("MessageToShow"));
        Do("set messageText hello", "click SendMsg", "wait 0.1");
        Assert.Contains("Ann : hello\n", TextOf("MessageToShow"));
        Do("click ChatButtonFunction");
        Assert.True(Shown("chatPanel"));
        Do("click ChatClose");
        Assert.False(Shown("chatPanel"));

        // Fence timing: Fence1 is still up at about 19 s, at about 20 s it is gone and Fence2 is
        // up, and 8 s later Fence2 is gone too.
        Do("wait 19");
        Assert.True(Shown("Fence1"));
        Do("wait 1");
        Assert.False(Shown("Fence1"));
        Assert.True(Shown("Fence2"));
        Do("wait 8");
        Assert.False(Shown("Fence2"));
    }

    [Fact]
    public void No_chat_app_id_means_no_chat()
    {
        // An empty ChatAppID must stop the chat client from being created at all, so no Joined
        // message is posted.
        PhotonNetwork.PhotonServerSettings.ChatAppID = "";
        HumanMatch();
        Assert.Null(NetworkManagerScript.instance.chatClient);
        Assert.DoesNotContain("Joined", TextOf("MessageToShow"));
    }

    [Fact]
    public void Death_loses_the_round_tells_the_other_and_swaps_roles()
    {
        HumanMatch();
        // Touching the ground kills the player. At 1.9 s the loss has already been sent and
        // counted, but the lose panel only appears after 2 s.
        Do("touch ground", "wait 1.9");
        Assert.Equal(1, Lines("RPC Win sent to the other player"));
        Assert.Equal(1, Prop("roundsPlayed"));
        Assert.False(Shown("LoosePanel"));
        Do("wait 0.2");
        Assert.True(Shown("LoosePanel"));
        // A loss swaps the roles: the player respawns at SpawnPoint1 with playerPosition 1 and the
        // runner controls.
        Assert.Equal(Find("SpawnPoint1").transform.position, Me.transform.position);
        Assert.Equal(1, NetworkManagerScript.instance.playerPosition);
        Assert.True(Shown("JumpBtn"));
        Assert.False(Shown("shootbtn"));
        // The lose panel stays up for about 4 s, and the player is alive again after it closes.
        Do("wait 4");
        Assert.False(Shown("LoosePanel"));
        Assert.False(NetworkCharacter.instance.isDead);
    }

    [Fact]
    public void Win_pays_10_and_counts_the_round_won()
    {
        HumanMatch();
        // A Win RPC received from the other player pays 10, adds one round won and shows the win
        // panel for about 4 s.
        Do("rpc Win", "wait 2.1");
        Assert.Equal(10, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal(1, NetworkManagerScript.instance.roundsWon);
        Assert.True(Shown("WinPanel"));
        Do("wait 4");
        Assert.False(Shown("WinPanel"));
    }

    [Fact]
    public void AI_death_wins_the_round_and_brings_the_AI_back_as_shooter()
    {
        // After AIMatch(1) one AI death wins a round but the match goes on, unlike AIMatch(0) in
        // the won-match test, so the AI comes back.
        AIMatch(1);
        Do("rpc AIDead", "wait 2.1");
        Assert.Equal(1, NetworkManagerScript.instance.roundsWon);
        Assert.Equal(1, Prop("roundsPlayed"));
        var ai = Find("AI(Clone)");
        // After the round the AI takes the shooter side at SpawnPoint2, with EnemyAdvanced on and
        // AIRunScript off, while the local player runs from SpawnPoint1.
        Assert.Equal(Find("SpawnPoint2").transform.position, ai.transform.position);
        Assert.True(ai.GetComponent<EnemyAdvanced>().enabled);
        Assert.False(ai.GetComponent<AIRunScript>().enabled);
        Assert.Equal(Find("SpawnPoint1").transform.position, Me.transform.position);
        // The new round raises Fence1 again, and it drops within 20 s.
        Assert.True(Shown("Fence1"));
        Do("wait 20");
        Assert.False(Shown("Fence1"));
    }

    [Fact] // a won match pays 100 and reports its achievements and score
    public void Won_match_pays_and_reports_achievements_and_score()
    {
        // Seeding 59 wins and a streak value of 1 makes this win the sixtieth and the second in a
        // row: 59 + 1 = 60 reports 60_WINS and a leaderboard score of 60, and 1 + 1 = 2 reports
        // STREAK_2.
        PlayerPrefs.SetInt("MatchesWon", 59);
        PlayerPrefs.SetInt("MatchesWonAch", 1);
        AIMatch(0);
        Do("rpc AIDead", "wait 0.1");
        Assert.True(Shown("ResultPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("MatchesPlayed"));
        // A won match pays 100 in CashEarned, against 10 for a single round win.
        Assert.Equal(100, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal(60, PlayerPrefs.GetInt("MatchesWon"));
        Assert.Equal(2, PlayerPrefs.GetInt("MatchesWonAch"));
        foreach (var id in new[] { "60_WINS", "FIRST_WIN", "ALL_ROUNDS", "STREAK_2" })
            Assert.Equal(1, Lines("Social.ReportProgress YOUR_ACHIEVEMENT_ID_" + id + " 100"));
        Assert.Equal(1, Lines("Social.ReportScore 60 YOUR_LEADERBOARD_ID_MATCHES_WON"));
        Assert.Equal(1, Lines("Advertisement.Show: video ad"));
        // The result texts are the total rounds, the rounds won and the cash with a dollar sign.
        Assert.Equal(new[] { "1", "1", "$100" }, new[] { TextOf("TotalRounds"), TextOf("roundsWonText"), TextOf("TotalCash") });
        // The AI is removed once the match is over.
        Assert.Null(Find("AI(Clone)"));
    }

    [Fact] // no win is a lost match, not a draw
    public void Lost_match_pays_nothing_and_ends_the_streak()
    {
        // The loss resets the seeded streak of 3 to 0 and records no win and no cash.
        PlayerPrefs.SetInt("MatchesWonAch", 3);
        HumanMatch(0);
        Do("touch ground", "wait 0.1");
        Assert.True(Shown("ResultPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("CashEarned"));
        Assert.Equal(0, PlayerPrefs.GetInt("MatchesWonAch"));
        Assert.Equal(0, PlayerPrefs.GetInt("MatchesWon"));
    }

    [Fact]
    public void After_the_match_restart_clears_the_panels_and_continue_opens_gun_selection()
    {
        HumanMatch(0);
        // Restart clears the lose state; Continue then leaves the room and opens gun selection
        // without the connection-lost notice.
        Do("touch ground", "wait 2.1", "click Restart");
        Assert.False(Shown("LoosePanel"));
        Assert.False(NetworkCharacter.instance.isDead);
        Do("click Continue", "wait 0.1");
        Assert.True(Shown("GunSelection"));
        Assert.False(Shown("ConnectionLostPanel"));
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void Leaving_tells_the_other_and_opens_the_menu_without_the_notice()
    {
        HumanMatch();
        // LeaveRoomNo only closes the confirmation; LeaveRoomYes sends MatchCompleted to the other
        // player, leaves the room and lands on the login panel.
        Do("click LeaveRoomButton");
        Assert.True(Shown("LeaveRoomPanel"));
        Do("click LeaveRoomNo");
        Assert.False(Shown("LeaveRoomPanel"));
        Do("click LeaveRoomButton", "click LeaveRoomYes", "wait 0.2");
        Assert.Equal(1, Lines("RPC MatchCompleted sent to the other player"));
        Assert.True(Shown("FBPanel"));
        Assert.False(Shown("ConnectionLostPanel") || Shown("GunSelection"));
        Assert.Null(PhotonNetwork.room);
        // GoBackScene from the match scene lands directly on gun selection.
        Do("click StartMatch", "wait 0.5", "click GoBackScene", "wait 0.1");
        Assert.True(Shown("GunSelection"));
    }

    [Fact]
    public void Facebook_name_picture_and_friends_show_in_the_match()
    {
        // After sign-in, the match header shows the nickname and a profile picture, and key P
        // opens the friends panel.
        SignIn();
        PlayerPrefs.SetString("NickName", "Ann");
        Do("click StartMatch", "wait 0.5", "key P");
        Assert.Equal("Ann", TextOf("playerNameText"));
        Assert.NotNull(Find("profilepic").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(Shown("FriendsPanel"));
        var friends = Find("FirendParent").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text);
        // Friend names appear in this order, and each one has a picture 100 pixels wide.
        Assert.Equal(new[] { "Bob", "Cy" }, friends);
        Assert.All(Find("FirendParent").GetComponentsInChildren<UnityEngine.UI.Image>(), i => Assert.Equal(100, i.sprite.texture.width));
        Do("click FriendSBack", "click FBButton");
        Assert.False(Shown("FriendsPanel"));
        Assert.True(Shown("fbbuttons"));
        Do("click Fbback");
        Assert.False(Shown("fbbuttons"));
    }

    [Fact]
    public void Only_lethal_damage_kills_and_health_is_full_again()
    {
        HumanMatch();
        // Health starts at 100: the -500 must not add health, because otherwise 60 and then 40
        // would leave it far from 0, and 60 + 40 = 100 is exactly lethal.
        Do("rpc TakeDamageFunction -500", "rpc TakeDamageFunction 60");
        Assert.False(NetworkCharacter.instance.isDead);
        Do("rpc TakeDamageFunction 40");
        Assert.True(NetworkCharacter.instance.isDead);
        // Death plays the Death animation, shakes the camera and starts the sound on the player's
        // first child.
        Assert.Equal("Death", Find("thirdPerson").GetComponent<Animator>().playing);
        Assert.True(Find("FPSmain").GetComponent<CameraShake>().enabled);
        Assert.True(Me.transform.GetChild(0).GetComponent<AudioSource>().isPlaying);
        // After 6 s the player is back, and 60 damage no longer kills, which shows that health was
        // restored to full.
        Do("wait 6", "rpc TakeDamageFunction 60");
        Assert.False(NetworkCharacter.instance.isDead);

        // GunView is hidden first, so the assertion shows that Completed turns it and the shoot
        // button back on.
        Find("GunView").SetActive(false);
        Me.GetComponent<healthScript>().Completed();
        Assert.True(Shown("GunView") && Shown("shootbtn"));
    }

    [Fact]
    public void Player_state_is_written_for_the_other_and_the_others_eased_towards()
    {
        HumanMatch();
        // OnPhotonSerializeView is non-public, so it is reached through reflection with instance
        // binding flags.
        var serialize = typeof(NetworkCharacter).GetMethod("OnPhotonSerializeView", BindingFlags.NonPublic | BindingFlags.Instance);
        Me.transform.position = new Vector3(1, 2, 3);
        NetworkCharacter.instance.anim.SetFloat("Forward", 0.5f);
        Do("wait 0.05");
        // A writing stream (first argument true) collects what this client sends: position,
        // rotation, the Forward animator float and a bool, in that order.
        var sent = new PhotonStream(true, null);
        serialize.Invoke(NetworkCharacter.instance, new object[] { sent, new PhotonMessageInfo() });
        Assert.Equal(new object[] { new Vector3(1, 2, 3), Me.transform.rotation, 0.5f, false }, sent.ToArray());

        // A second player owned by player 2 reads the same four values. It must ease towards them
        // rather than jump: partly moved after 0.05 s, then x = 10 and yaw 90° to one decimal
        // place after 2 s.
        var other = Object.Instantiate(PhotonNetwork.prefabs["Player"]);
        other.GetComponent<PhotonView>().owner = new PhotonPlayer(2);
        other.GetComponent<NetworkCharacter>().enabled = true;
        var received = new PhotonStream(false, new object[] { new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0), 1f, true });
        serialize.Invoke(other.GetComponent<NetworkCharacter>(), new object[] { received, new PhotonMessageInfo() });
        Do("wait 0.05");
        Assert.InRange(other.transform.position.x, 0.1f, 9);
        Do("wait 2");
        Assert.Equal(10, other.transform.position.x, 1);
        Assert.Equal(90, other.transform.eulerAngles.y, 1);
        // The received bool sets the zoom animator parameter on the other player.
        Assert.True(other.GetComponent<NetworkCharacter>().anim.GetBool("zoom"));
    }

    [Fact]
    public void Key_I_counts_a_round_played()
    {
        HumanMatch();
        Do("key I");
        Assert.Equal(1, Prop("roundsPlayed"));
    }

    [Fact]
    public void Third_person_model_follows_the_FPS_yaw_only()
    {
        HumanMatch();
        // The model starts with pitch 10°. After the FPS camera turns to pitch 30° and yaw 45°,
        // the model copies only the yaw and keeps its own pitch.
        Find("thirdPerson").transform.eulerAngles = new Vector3(10, 0, 0);
        Find("FPSmain").transform.eulerAngles = new Vector3(30, 45, 0);
        Do("wait 0.05");
        var e = Find("thirdPerson").transform.eulerAngles;
        Assert.Equal(45, e.y, 1);
        Assert.Equal(10, e.x, 1);
    }
}
