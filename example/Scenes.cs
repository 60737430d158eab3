// Unity's part of the start: the objects of the game's two scenes and its prefabs, with the fields that
// Unity's inspector would set. Objects that hold a script's field are named after the field.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public static class Scenes
{
    /// <summary>
    /// The prefab copies are kept here because GamePlay runs later, when its scene opens, and hands
    /// ai and friend to the NetworkManager; Register must therefore run before that scene is built.
    /// </summary>
    static GameObject player, ai, friend;

    /// <summary>Registers the scenes and prefabs, then opens MainMenu, as the game's first scene.</summary>
    public static void Register()
    {
        // Each scene name maps to the method that builds its objects; "GamePlay_BackUp" is the
        // name the StartMatch button loads.
        Engine.Scene("MainMenu", MainMenu);
        Engine.Scene("GamePlay_BackUp", GamePlay);
        // Player and AI are keyed by name so PhotonNetwork.Instantiate can copy them. The friend
        // prefab is not registered and is reached only through the NetworkManager's field.
        PhotonNetwork.prefabs["Player"] = player = Engine.Prefab(Player());
        PhotonNetwork.prefabs["AI"] = ai = Engine.Prefab(AI());
        friend = Engine.Prefab(Friend());
        // MainMenu is built directly so its objects exist before Boot runs the first frame.
        MainMenu();
    }

    /// <summary>
    /// Every scene object comes from here: the tag is set first, a null parent leaves the object a
    /// root, and the active flag is applied last.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true, string tag = "Untagged") where T : Component
        => Obj(name, parent, active, tag).AddComponent<T>();

    /// <summary>An object per field name, under parent; the field gets the object, or its component of the field's type.</summary>
    static void Fields(MonoBehaviour script, GameObject parent, bool active, string names)
    {
        foreach (var name in names.Split(' '))
        {
            // GetField finds only a public field of exactly this name. A name with no such field
            // gives null, and SetValue then throws NullReferenceException.
            var field = script.GetType().GetField(name);
            var go = Obj(name, parent.transform, active);
            // A GameObject field gets the object itself, which later calls use as a parent. For
            // example, MainMenu here becomes the parent of playerNameText and the rest. Any other
            // field type gets a new component of that type on the object.
            field.SetValue(script, field.FieldType == typeof(GameObject) ? go : go.AddComponent(field.FieldType));
        }
    }

    /// <summary>A button per method name, whose OnClick calls that method of the script.</summary>
    static void Buttons(MonoBehaviour script, GameObject parent, string names)
    {
        foreach (var name in names.Split(' '))
            Add<Button>(name, parent.transform).onClick.AddListener(() => Engine.Call(script, name));
    }

    /// <summary>
    /// Both scenes build their own AdsManager and StatsHandler, whose Awake methods refill the
    /// static instances that the scripts reach.
    /// </summary>
    static void Services()
    {
        Add<AdsManagerCustom>("AdsManager");
        Add<StatsHandlerCustom>("StatsHandler");
    }

    static void MainMenu()
    {
        Services();
        Add<AudioSource>("SoundController", tag: "SoundController");
        var cam = Add<FlyCam>("MenuCamera", tag: "MainCamera");
        cam.gameObject.AddComponent<Camera>();
        cam.rotateSpeed = 3;
        cam.transform.position = new Vector3(0, 10, -30);
        var path = Add<WaypointCam>("Waypoints");
        path.transform.position = new Vector3(0, 10, 0);
        int n = 0;
        // The prefix ++ names the children Waypoint1 to Waypoint3. They sit at height 10 and, with
        // the Waypoints origin at (0, 10, 0), form a 40-unit square.
        foreach (var p in new[] { new Vector3(40, 10, 0), new Vector3(40, 10, 40), new Vector3(0, 10, 40) })
            Obj("Waypoint" + ++n, path.transform).transform.position = p;
        Add<RotateBehaviour>("Turntable").RotationAmount = new Vector3(0, 90, 0);

        var menu = Add<MainMenuScript>("MainMenuScript");
        var canvas = Obj("Canvas");
        // The order of these calls matters: MainMenu, settingPanel and NickNamePanel must exist
        // before later calls use them as parents. The panels made with active false hide
        // everything created under them.
        Fields(menu, canvas, true, "MainMenu FBPanel");
        Fields(menu, menu.MainMenu, true, "playerNameText CashEarnedText MatchesWon profilepic");
        Fields(menu, canvas, false, "GunSelection lbPanel settingPanel ratePanel MoreGamesPanel exitPanel NickNamePanel LoadingPanel ConnectionLostPanel UnlockAllPanel");
        Fields(menu, menu.settingPanel, true, "mainSlider");
        Fields(menu, menu.NickNamePanel, true, "nameValue");
        Buttons(menu, menu.MainMenu, "MainBack ShowTutorial Play SettingButton ChangeNameButton MoreGames RateUs PrivacyPolicyFunction ExitFunction ShowLb UnlockAllButton");
        Buttons(menu, menu.GunSelection, "GunsBack");
        Buttons(menu, menu.MoreGamesPanel, "MoreYes MoreNo");
        Buttons(menu, menu.ratePanel, "RateYes RateNo");
        Buttons(menu, menu.exitPanel, "ExitYes ExitNo");
        Buttons(menu, menu.NickNamePanel, "NameBack NameNext");
        Buttons(menu, menu.ConnectionLostPanel, "ConnectionLostContinue");
        Buttons(menu, menu.UnlockAllPanel, "UnlockallBack");

        // The Buy button's click starts the purchase of "unlock_all", and the purchase's success
        // and failure go to the menu script's UnlockAllSuccess and UnlockAllFailed.
        var buy = Add<IAPButton>("Buy", menu.UnlockAllPanel.transform);
        buy.productId = "unlock_all";
        buy.onPurchaseComplete.AddListener(menu.UnlockAllSuccess);
        buy.onPurchaseFailed.AddListener(menu.UnlockAllFailed);
        buy.gameObject.AddComponent<Button>().onClick.AddListener(buy.PurchaseProduct);
        // Clicking StartMatch loads "GamePlay_BackUp", the name registered for GamePlay in
        // Register.
        var start = Add<OnClickLoadSomething>("StartMatch", menu.GunSelection.transform);
        start.ResourceToLoad = "GamePlay_BackUp";
        start.gameObject.AddComponent<Button>().onClick.AddListener(start.OnClick);
    }

    static void GamePlay()
    {
        Services();
        Add<Camera>("SceneCamera", tag: "sceneCamera");
        // The ground is a trigger collider, so contacts with it arrive as trigger messages to
        // groundScript.
        var ground = Add<Collider>("ground");
        ground.isTrigger = true;
        ground.gameObject.AddComponent<groundScript>();

        var net = Add<NetworkManagerScript>("NetworkManager");
        var menu = Add<MenuHandler>("MenuHandler");
        // The values are listed in the same order as the three RoundsField options added below: 1,
        // 3 and 5 rounds.
        net.RoundValues = new[] { 1, 3, 5 };
        net.AI = ai;
        net.friendObject = friend;
        net.SpawnPoints = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            net.SpawnPoints[i] = Obj("SpawnPoint" + i, tag: "spawn");
            // The spawn points form a 60-unit grid: i = 0 gives (0, 0, 0), 1 gives (60, 0, 0), 2
            // gives (0, 0, 60) and 3 gives (60, 0, 60).
            net.SpawnPoints[i].transform.position = new Vector3(i % 2 * 60, 0, i / 2 * 60);
        }
        net.Fence = new GameObject[3];
        for (int i = 0; i < 3; i++) net.Fence[i] = Obj("Fence" + (i + 1));

        var canvas = Obj("Canvas");
        Fields(net, canvas, true, "LoadingPanel playerNameText profilepic");
        // The canvas field is a separate inactive object under the scene's Canvas. The match HUD,
        // chat, leave dialog and MenuHandler's result panels are built under it, so all of them
        // stay hidden until it is activated.
        Fields(net, canvas, false, "NetworkPanel canvas FriendsPanel fbbuttons");
        Buttons(net, canvas, "ShowFriendListCustom FBButton");
        // MainRoomObj starts active, but NetworkPanel is inactive, so the room menu stays hidden
        // along with it.
        Fields(net, net.NetworkPanel, true, "MainRoomObj");
        Fields(net, net.NetworkPanel, false, "CreateRoomPanel JoinRoomPanel waitingPanel RandomWaitPanel");
        Fields(net, net.MainRoomObj, true, "RoomList RoundsField");
        net.RoundsField.options.AddRange(new[] { "1 round", "3 rounds", "5 rounds" });
        Buttons(net, net.MainRoomObj, "JoinRandomRoomCustom CreatePrivateRoomButton JoinPrivateRoomButton GoBackScene");
        Fields(net, net.CreateRoomPanel, true, "privateRoomName");
        Fields(net, net.CreateRoomPanel, false, "CreateFailedText");
        Buttons(net, net.CreateRoomPanel, "CreatePrivateRoom CreateBack");
        Fields(net, net.JoinRoomPanel, true, "privateRoomCode");
        Fields(net, net.JoinRoomPanel, false, "JoinFailedText");
        Buttons(net, net.JoinRoomPanel, "JoinPrivateRoom JoinBack");
        Fields(net, net.waitingPanel, true, "RoomNameShowText");

        Fields(net, net.canvas, true, "MessageToShow messageText");
        Fields(net, net.canvas, false, "GamePlayPanel chatPanel LeaveRoomPanel");
        Fields(net, net.GamePlayPanel, true, "shootbtn zoombtn SprintBtn JumpBtn ReloadBtn");
        Buttons(net, net.GamePlayPanel, "LeaveRoomButton ChatButtonFunction");
        Buttons(net, net.chatPanel, "SendMsg ChatClose");
        Buttons(net, net.LeaveRoomPanel, "LeaveRoomYes LeaveRoomNo");
        Fields(net, net.FriendsPanel, true, "FirendParent");
        Buttons(net, net.FriendsPanel, "FriendSBack");
        Buttons(net, net.fbbuttons, "Fbback");

        // MenuHandler's win, lose and result panels are parented under the network script's
        // inactive canvas rather than the scene's Canvas.
        Fields(menu, net.canvas, false, "WinPanel LoosePanel ResultPanel");
        Fields(menu, menu.ResultPanel, true, "TotalRounds roundsWonText TotalCash");
        Buttons(menu, menu.ResultPanel, "Continue Home Restart");
        Buttons(menu, net.canvas, "ResultFunction");
    }

    /// <summary>
    /// The myPlayer tag is what Program's MyPlayer looks for. NetworkCharacter and the kit
    /// components start disabled in the prefab.
    /// </summary>
    static GameObject Player()
    {
        var p = Obj("Player", tag: "myPlayer");
        p.AddComponent<PhotonView>();
        var character = p.AddComponent<NetworkCharacter>();
        character.enabled = false;
        p.AddComponent<healthScript>();
        p.AddComponent<Collider>();
        // The cast is needed because AddComponent(Type) returns a Component, which has no enabled
        // flag.
        foreach (var kit in new[] { typeof(CharacterMotor), typeof(FPSInputController), typeof(GunHanddle), typeof(FPSController), typeof(DamageManager) })
            ((Behaviour)p.AddComponent(kit)).enabled = false;
        Add<AudioSource>("Audio", p.transform);

        var fps = Obj("FPSmain", p.transform);
        // FPSmain sits 1.6 units above the player's origin. Its camera, GunView and SniperRifle
        // all start inactive, and the rifle's GunMecanim is also disabled.
        fps.transform.localPosition = new Vector3(0, 1.6f, 0);
        var guns = fps.AddComponent<GunsSelection>();
        fps.AddComponent<CameraShake>().enabled = false;
        Add<Camera>("FPSCamera", fps.transform, false);
        var gunView = Obj("GunView", fps.transform, false);
        var gun = Add<GunMecanim>("SniperRifle", gunView.transform, false);
        gun.enabled = false;
        // The rifle is the only gun, at index 0.
        guns.Guns = new[] { gun.gameObject };

        var third = Obj("thirdPerson", p.transform);
        character.anim = third.AddComponent<Animator>();
        // The third-person RotationHandler is given the first-person object to follow.
        third.AddComponent<RotationHandler>().FpsMainObject = fps;
        guns.thirdPersonGun = Obj("thirdPersonGun", third.transform);
        return p;
    }

    static GameObject AI()
    {
        // The AI prefab is tagged Enemy and reaches the game by two routes: PhotonNetwork's prefab
        // table under "AI" and the NetworkManager's AI field.
        var go = Obj("AI", tag: "Enemy");
        go.AddComponent<PhotonView>();
        go.AddComponent<AIRunScript>();
        go.AddComponent<EnemyAdvanced>();
        return go;
    }

    /// <summary>A friend entry: its picture at child 0 of child 0, its name in a Text.</summary>
    static GameObject Friend()
    {
        var go = Obj("Friend");
        // Frame is created before FriendName so that it is child 0 of the entry and Picture is
        // child 0 of Frame.
        Add<Image>("Picture", Obj("Frame", go.transform).transform);
        Add<Text>("FriendName", go.transform);
        return go;
    }
}
