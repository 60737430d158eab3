/*
 * Drives a two-player Photon match from lobby to rounds: Start connects to Photon, the lobby
 * callback shows the room panel, and button handlers create, join or randomly join rooms capped at
 * two players. While in a room, Update polls CheckNumberOfPlayer each frame until the room is
 * full, then Init closes the room, spawns the local player, opens a Photon Chat connection and
 * starts hiding fence pieces on a timer. A random match with no opponent after 15 seconds gets a
 * local AI enemy instead. When canChange is true, Update swaps the player's spawn point and role
 * and resets the fences. Facebook Graph calls fill in the profile picture and a friends list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

/// <summary>
/// Implements IChatClientListener so the chat client created in GetConnected calls the chat
/// callbacks below on this object.
/// </summary>
public class NetworkManagerScript : MonoBehaviour, ExitGames.Client.Photon.Chat.IChatClientListener
{


	public float AITimer;
	/// <summary>
	/// Found by the sceneCamera tag in Start and turned off in SpawnMyPlayer once the player's own
	/// camera takes over.
	/// </summary>
	GameObject sceneCamera;
	public GameObject canvas;
	/// <summary>
	/// Indexes used here: 0 and 1 for the two player positions, 2 for the networked AI and 3 for
	/// the local AI, so the AI paths need at least four entries.
	/// </summary>
	public GameObject[] SpawnPoints;

	/// <summary>
	/// The local player's networked object, set only in SpawnMyPlayer; it is null until Init runs,
	/// and LeaveRoomYes, GunTrue, GunFalse and the round swap in Update all dereference it.
	/// </summary>
	GameObject playerGo;
	[HideInInspector]
	public int playerPosition;
	float roundNumber;
	[HideInInspector]
	public float RespawnTimer;

	[HideInInspector]
	public bool canChange;

	/// <summary>
	/// Assigned in Start, so it points at the most recently started instance.
	/// </summary>
	public static NetworkManagerScript instance;

	[Header("ShootButtons")]
	public GameObject shootbtn;
	public GameObject zoombtn;
	public GameObject SprintBtn;
	public GameObject JumpBtn;
	public GameObject ReloadBtn;

	[Header("Round Values")]
	public int[] RoundValues;
	/// <summary>
	/// Static, so the value outlasts scene loads; it is written only on the master client in
	/// SpawnMyPlayer.
	/// </summary>
	public static int Rounds;

	[HideInInspector]
	public int roundsWon;

	GameObject EnemyAI;

	public GameObject NetworkPanel;
	public GameObject LoadingPanel;

	public InputField RoomList;

	public Dropdown RoundsField;
	[Header("AI")]


	[HideInInspector]
	public bool AISpawned;
	[HideInInspector]
	public float timer;
	public GameObject AI;
	bool inctimer;
	bool spawnAICalled;
	[HideInInspector]
	public int roundsCompleted;
	public Text PlayerJoinedText;

	public GameObject DamageImage;


	[Header("Chat Inputs ")]
	public InputField messageText;
	public Text MessageToShow;
    public ExitGames.Client.Photon.Chat.ChatClient chatClient;

    public GameObject chatPanel;
	public GameObject GamePlayPanel;

	public Text friendsList;
	public GameObject friendObject;
	public GameObject FirendParent;
	public GameObject FriendsPanel;

	[Header("Fence to Hide")]
	public GameObject[] Fence;
	/// <summary>
	/// Index of the next fence HideFence deactivates; reset to 0 on each round swap.
	/// </summary>
	int fenceNum;

	[Header("Facebook Properties")]
	public GameObject LoginPanel;
	public Text playerNameText;
	public Image profilepic;
	public GameObject fbbuttons;

	/// <summary>
	/// Guards that make GetMyName and GetMyPicture send their Graph request once, although Update
	/// calls both every frame while logged in.
	/// </summary>
	bool picVarCalled, nameVarCalled;
	string PlayerName;
    #region PrivateRoom

    [Header("Room Properties")]

    public InputField privateRoomName;
    public InputField privateRoomCode;
    public GameObject CreateRoomPanel, JoinRoomPanel;
    public Text CreateFailedText, JoinFailedText;

    public Text RoomNameShowText;
    public GameObject waitingPanel;
    public GameObject RandomWaitPanel;
    public GameObject MainRoomObj;
    /// <summary>
    /// Set by Init when play starts; blocks CheckNumberOfPlayer from calling Init again and blocks
    /// the AI timeout.
    /// </summary>
    bool shouldWait;
    /// <summary>
    /// True from OnJoinedRoom until Init; while true, Update calls CheckNumberOfPlayer every frame.
    /// </summary>
    bool shouldWaitCallInitial;
    /// <summary>
    /// Set by JoinRandomRoomCustom; selects the random waiting panel and enables the AI timeout in
    /// Update.
    /// </summary>
    bool isRandom;

    #endregion



    [Header("Leave Room Panel")]
    public GameObject LeaveRoomPanel;

    #region Button Events For Private Room

    public void CreatePrivateRoomButton()
    {
        print("Pressed");
        CreateRoomPanel.SetActive(true);
        MainRoomObj.SetActive(false);


    }

    public void JoinPrivateRoomButton()
    {
        JoinRoomPanel.SetActive(true);
        MainRoomObj.SetActive(false);
    }

    public void CreateBack()
    {
        CreateRoomPanel.SetActive(false);
        MainRoomObj.SetActive(true);
    }
    public void JoinBack()
    {
        JoinRoomPanel.SetActive(false);
        MainRoomObj.SetActive(true);
    }

    #region OnClicks

    public void CreatePrivateRoom()
    {
        // IsVisible false keeps the room out of the lobby list, so it can only be joined by typing
        // its name into JoinPrivateRoom.
        RoomOptions opt = new RoomOptions() { IsVisible = false, maxPlayers = 2, IsOpen = true };
        // Failure comes back through OnPhotonCreateRoomFailed; success leads to OnJoinedRoom.
        PhotonNetwork.CreateRoom(privateRoomName.text, opt, TypedLobby.Default);
    }

    public void JoinPrivateRoom()
    {
        // The typed code must equal the room name given in CreatePrivateRoom; failure shows
        // JoinFailedText through OnPhotonJoinRoomFailed.
        PhotonNetwork.JoinRoom(privateRoomCode.text);
    }

    /// <summary>
    /// Joins a random room; a new one is created if none is free
    /// </summary>
    public void JoinRandomRoomCustom()
    {
        isRandom = true;
        inctimer = true;
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// Photon callback when no open visible room exists; a null name lets the server assign one,
    /// and this client waits in the new room as master.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        RoomOptions opt = new RoomOptions() { IsVisible = true, maxPlayers = 2, IsOpen = true };
        PhotonNetwork.CreateRoom(null, opt, TypedLobby.Default);
    }



    #endregion

    void OnPhotonCreateRoomFailed()
    {
        CreateFailedText.gameObject.SetActive(true);
    }
    void OnPhotonJoinRoomFailed()
    {
        JoinFailedText.gameObject.SetActive(true);
    }

    public void GoBackScene()
    {
        // isBack is static, so it is still readable after the MainMenu scene loads.
        isBack = true;
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LeaveLobby();
        SceneManager.LoadScene("MainMenu");
    }


    /// <summary>
    /// checks Number of players when creating a private room
    /// </summary>
    public void CheckNumberOfPlayer()
    {
        // Example with maxPlayers 2: the second player's join makes PlayerCount 2, and each
        // client's polling then calls Init; until then the waiting panel matching the join type is
        // shown.
        if (PhotonNetwork.room.PlayerCount == PhotonNetwork.room.maxPlayers && !shouldWait)
        {
            Init();
        }
        else
        {
            if (!shouldWait && !isRandom)
            {
                waitingPanel.SetActive(true);
                RoomNameShowText.text = PhotonNetwork.room.Name;
                CreateRoomPanel.SetActive(false);

            }
            else if (isRandom)
            {
                RandomWaitPanel.SetActive(true);
                MainRoomObj.SetActive(false);
            }
        }
    }


    #endregion


    /// <summary>
    /// Initiates gameplay by spawning the main player and enabling its components
    /// </summary>
    public void Init()
    {
        print(PhotonNetwork.room.Name);

        // Closing and hiding the room keeps any further random or named join out once play starts.
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.IsVisible = false;
		// With the next line, this stops Update from polling CheckNumberOfPlayer and keeps the AI
		// timeout from calling Init again.
		shouldWait = true;
        shouldWaitCallInitial = false;
        waitingPanel.SetActive(false);
        RandomWaitPanel.SetActive(false);
        NetworkPanel.SetActive(false);
        SpawnMyPlayer(0f);
        GamePlayPanel.SetActive(true);
		// Runs after joining because OnConnected subscribes to a channel named after the current
		// room.
		GetConnected ();
		// The first fence piece disappears 20 seconds in, then one more every 8 seconds until
		// HideFence runs out of pieces; round swaps restart this with a 10-second repeat.
		InvokeRepeating ("HideFence", 20, 8);
    }






    #region Callbacks

    void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby");
        // Photon lobby callback; the room buttons on NetworkPanel appear only after this, or in
        // Connect if already connected.
        NetworkPanel.SetActive(true);
        LoadingPanel.SetActive(false);
    }

    void OnReceivedRoomListUpdate()
    {
        // Only rooms visible in the lobby are returned, so rooms from CreatePrivateRoom never
        // appear here.
        RoomInfo[] rooms = PhotonNetwork.GetRoomList(); // get rooms list when updated

        // Cleared first so the text is rebuilt on each update, one room name per line.
        RoomList.text = "";
        foreach (RoomInfo room in rooms) // loop through the rooms
        {
            RoomList.text += (room.Name + "\n"); // show rooms to user
        }

    }

    void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom");
		// Starts the per-frame player count polling in Update.
		shouldWaitCallInitial = true;
        // Only the master writes room properties, so the round count comes from the creator's
        // dropdown, with roundsPlayed starting at 0.
        if (PhotonNetwork.isMasterClient)
        {
            ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();

            hash.Add("rounds", RoundValues[RoundsField.value]);
            hash.Add("roundsPlayed", 0);

            PhotonNetwork.room.SetCustomProperties(hash);
        }
    }





	public void LeaveRoomButton()
	{
		LeaveRoomPanel.SetActive (true);
	}

	public void LeaveRoomYes()
	{
		// Read by OnLeftRoom to tell this chosen leave apart from any other leave.
		hasLeft = true;

		// Sent to Others before LeaveRoom, while this client is still in the room; playerGo must
		// already exist from Init.
		playerGo.GetComponent<PhotonView> ().RPC ("MatchCompleted", PhotonTargets.Others);

		PhotonNetwork.LeaveRoom ();
		PhotonNetwork.LeaveLobby ();

		LeaveRoomPanel.SetActive (false);
		SceneManager.LoadScene ("MainMenu");
		print ("RoomLeftCalled");

	}
	public void LeaveRoomNo()
	{
		LeaveRoomPanel.SetActive (false);
	}

	void OnLeftRoom()
	{
		print ("Room Left");

		// isLost ends up true for any leave not started by LeaveRoomYes, including GoBackScene;
		// being static, it outlasts the scene load below.
		if (hasLeft) {
			NetworkManagerScript.isLost = false;
		} else {
			NetworkManagerScript.isLost = true;
		}


		SceneManager.LoadScene ("MainMenu");
	}






	#endregion

	#region ConnectionLost Handling
	[Header("ConnectionLost Handling")]
	public static bool isLost;
	public static bool isBack;
	bool hasLeft;

	#endregion


	void Start ()
	{
		instance = this;
		AISpawned = false;
		// Keeps Update, and with it the chat service and timers, running while the window lacks
		// focus.
		Application.runInBackground = true;
		sceneCamera = GameObject.FindGameObjectWithTag ("sceneCamera");

		Connect ();
	}


	void HideFence()
	{
		// Once every fence is hidden, further repeats do nothing until a round swap resets
		// fenceNum.
		if (fenceNum >= Fence.Length) {
			return;
		}

		Fence [fenceNum].SetActive (false);
		fenceNum++;

	}

	void ShowFence()
	{
		print ("Show Fence Called");
		// Reactivates fences from index 0 and stops at the first one already active. Example: with
		// fences 0 and 1 hidden and 2 still shown, 0 and 1 are shown and the loop stops at 2.
		for (int i = 0; i < Fence.Length; i++) {
			if (Fence [i].gameObject.activeSelf) {

				return;
			} 
			Fence [i].SetActive (true);
		}

	}


	/// <summary>
	/// Connects to photon using the server settings
	/// </summary>
	public void Connect()
	{

		// Photon game version string; clients are matched only with others using the same string.
		PhotonNetwork.ConnectUsingSettings("Sniper Vs Sniper");
		// Handles a client that is already connected; otherwise the panel waits for OnJoinedLobby.
		if (PhotonNetwork.connected)
		{
			NetworkPanel.SetActive(true);
			LoadingPanel.SetActive(false);
		}
	}






    private void OnGUI()

	{

	}




    void Update()

	{
		// Photon Chat sends and receives only when Service is called regularly; chatClient stays
		// null until GetConnected creates it.
		if (chatClient != null) {
			chatClient.Service ();
		}

		if (shouldWaitCallInitial) {
			CheckNumberOfPlayer ();
		}
		if (Input.GetKeyDown (KeyCode.P)) {


			GetFriendsPlayingThisGame ();
		}


		// Each call is guarded by its own flag, so only the first logged-in frame sends requests.
		if (FB.IsLoggedIn) {

			GetMyName ();
			GetMyPicture ();
		} else {
			PlayerName = "Guest";
		}


		// The nickname is reread from PlayerPrefs every frame, so a newly saved value shows on the
		// next frame.
		PhotonNetwork.player.NickName = PlayerPrefs.GetString ("NickName");
		playerNameText.text = PhotonNetwork.player.NickName;

		if (inctimer && isRandom) {
			
			timer += Time.deltaTime;
			// Fires once per random match: spawnAICalled stays true after the first spawn, so if
			// nobody has filled the room 15 seconds after JoinRandomRoomCustom started the timer,
			// a computer opponent is spawned and Init runs, which sets shouldWait and stops the
			// waiting checks, also when a human opponent started the match and leaves later.
			if (timer >= 15f && !spawnAICalled && !shouldWait && PhotonNetwork.room.PlayerCount != PhotonNetwork.room.MaxPlayers) {
				spawnAICalled = true;
				SpawnAI ();
				MessageToShow.text += "Player 2 Joined";
			}
		}




		// Once MenuHandler.mCompleted is set, objects tagged Enemy are destroyed one per frame.
		if (MenuHandler.mCompleted && GameObject.FindGameObjectWithTag ("Enemy") != null) {

			Destroy (GameObject.FindGameObjectWithTag ("Enemy"));
		}

		// Human-opponent swap: the player trades spawn point and role. On the way to the running
		// side, FOV resets to 60 and zoom is turned off.
		if (canChange == true && !AISpawned) {
			roundsCompleted++;
			// Drops the old HideFence repeat and any pending GunTrue or GunFalse before new ones
			// are scheduled, so only one fence repeat runs.
			CancelInvoke ();
			fenceNum = 0;
			print ("This Function Called");
			if (playerPosition == 0) {
				playerGo.transform.position = SpawnPoints [1].transform.position;

				playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.SetActive (true);
				playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().fieldOfView = 60;

				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim> ().Zooming = false;
				// Two seconds later GunFalse hides the gun view, disables GunMecanim and sets the
				// near clip plane to 0.01.
				Invoke ("GunFalse", 2f);
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].SetActive (true);
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().thirdPersonGun.SetActive (false);
				playerPosition = 1;

				RunningButtonEnabled ();
			} else {

				playerGo.transform.position = SpawnPoints [0].transform.position;
			
				playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.SetActive (true);
		
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].SetActive (true);
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().thirdPersonGun.SetActive (true);
				// Two seconds later GunTrue restores the gun view and GunMecanim, FOV 60 and a 1.5
				// near clip plane.
				Invoke ("GunTrue", 2f);
				playerPosition = 0;
			
				ShootingButtonEnabled ();
			}


			canChange = false;

			ShowFence ();
			InvokeRepeating ("HideFence", 20, 10);

		} else if (canChange == true && AISpawned && !MenuHandler.mCompleted) {
			CancelInvoke ();
			fenceNum = 0;
			Destroy (EnemyAI);
			if (playerPosition == 0) {
				playerGo.transform.position = SpawnPoints [1].transform.position;

				playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.SetActive (true);
				playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().fieldOfView = 60;

				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim> ().Zooming = false;
				Invoke ("GunFalse", 2f);
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].SetActive (true);
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().thirdPersonGun.SetActive (false);
				playerPosition = 1;

				RunningButtonEnabled ();
				// When the player becomes the runner, the AI comes from PhotonNetwork.Instantiate
				// of the Resources prefab named AI at spawn point 2, with EnemyAdvanced enabled
				// and AIRunScript disabled.
				EnemyAI = PhotonNetwork.Instantiate ("AI", SpawnPoints [2].transform.position, Quaternion.identity, 0);
				EnemyAI.GetComponent<AIRunScript> ().enabled = false;
				EnemyAI.GetComponent<EnemyAdvanced> ().enabled = true;
			} else if (playerPosition == 1) {

				playerGo.transform.position = SpawnPoints [0].transform.position;

				playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.SetActive (true);

				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].SetActive (true);
				playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().thirdPersonGun.SetActive (true);
				Invoke ("GunTrue", 2f);

				playerPosition = 0;
				// When the player becomes the shooter, the AI is a local copy of the AI field at
				// spawn point 3, with AIRunScript enabled and EnemyAdvanced disabled, the same
				// place SpawnAI uses.
				EnemyAI = Instantiate (AI, SpawnPoints [3].transform.position, Quaternion.identity);
				EnemyAI.GetComponent<AIRunScript> ().enabled = true;
				EnemyAI.GetComponent<EnemyAdvanced> ().enabled = false;
				ShootingButtonEnabled ();
			}

			canChange = false;
		
			ShowFence ();
			InvokeRepeating ("HideFence", 20, 10);
		}
	}







    //CHAT TEST





    /// <summary>
    /// Connects For Chat 
    /// </summary>
    public void GetConnected()

	{


		// Without a chat app id, chat is skipped and chatClient stays null, which also skips the
		// Service call in Update.
		if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.ChatAppID))
		{
			
			return;
		}

		this.chatClient = new ExitGames.Client.Photon.Chat.ChatClient(this);
		// The chat user id is the Photon player name; OnConnected follows once the connection is
		// up.
		this.chatClient.Connect(PhotonNetwork.PhotonServerSettings.ChatAppID, "hello", new ExitGames.Client.Photon.Chat.AuthenticationValues(PhotonNetwork.player.name));
		




	}

	/// <summary>
	///  Sends Messages To chat channel
	/// </summary>
	public void SendMsg()

	{
		// Publishes to the channel named after the room, the one OnConnected subscribed to;
		// messages arrive through OnGetMessages.
		chatClient.PublishMessage (PhotonNetwork.room.Name, messageText.text);


	}





	#region CHAT CALLBACKS


	public void OnDisconnected()
	{
		print ("On Disconnect");
	}

	public void OnConnected()
	{
		print ("On Connected");

		// A channel named after the current room gives both players in that room a shared channel.
		chatClient.Subscribe (new string[] { PhotonNetwork.room.Name });

		
		chatClient.SetOnlineStatus (ExitGames.Client.Photon.Chat.ChatUserStatus.Online);
	}

	public void OnChatStateChange(ExitGames.Client.Photon.Chat.ChatState state)
	{
		print ("On OnChatStateChange");
	}

	public void OnGetMessages(string channelName, string[] senders, object[] messages)
	{
		print ("On OnGetMessages");
		for (int i = 0; i < senders.Length; i++) {
			// senders and messages are parallel arrays; each pair is appended as "sender :
			// message" on its own line.
			MessageToShow.text += (senders[i] + " : " + messages[i]+"\n");
		}
			
	}

	public void OnPrivateMessage(string sender, object message, string channelName)
	{
		print ("On OnPrivateMessage");
	}

	public void OnSubscribed(string[] channels, bool[] results)
	{
		print ("On OnSubscribed");

		// Announces the join on the room channel once the subscription callback arrives, without
		// checking results.
		chatClient.PublishMessage (PhotonNetwork.room.Name, "Joined");

	}

	public void OnUnsubscribed(string[] channels)
	{
		print ("On OnUnsubscribed");
	}

	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
		print ("On OnStatusUpdate");
	}

	public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
	{
		
	}

	bool chatOpen;
	string worldChat;



	/// <summary>
	/// Disable and enabled ChatPanel
	/// </summary>
	public void ChatButtonFunction()
	{
		// chatOpen mirrors the last state set by this toggle.
		chatOpen = !chatOpen;
		chatPanel.SetActive (chatOpen);
	}

	public void ChatClose()
	{
		chatPanel.SetActive (false);
	}

	#endregion

	/// <summary>
	/// Spawns AI object at spawn point 3
	/// </summary>
	void SpawnAI()

	{
		// A local, non-networked enemy at spawn point 3. Init then spawns the player, and
		// AISpawned routes later round swaps to the AI branch.
		EnemyAI = Instantiate (AI, SpawnPoints [3].transform.position, Quaternion.identity);

		Init ();
		AISpawned = true;
	}






    /// <summary>
    /// Running-side setup, called two seconds after a swap to spawn point 1.
    /// </summary>
    void GunFalse()
	{

		playerGo.transform.Find ("FPSmain").transform.Find ("GunView").gameObject.SetActive (false);

		playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim> ().enabled = false;
		playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().nearClipPlane = 0.01f;
	}

	void GunTrue()
	{
		playerGo.transform.Find ("FPSmain").transform.Find ("GunView").gameObject.SetActive (true);

		playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim> ().enabled = true;
		playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().fieldOfView = 60;
		playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().nearClipPlane = 1.5f;
	}

	/// <summary>
	/// Spawns ManPlayer
	/// </summary>

	public void SpawnMyPlayer(float time)

	{
		
		Debug.Log ("PlayerSpawned");


		sceneCamera.SetActive (false);
		canvas.SetActive (true);
		// The master always starts at spawn point 0 with shooting buttons and records Rounds; the
		// joiner starts at spawn point 1 with running buttons. "Player" names a Resources prefab
		// for PhotonNetwork.Instantiate.
		if (PhotonNetwork.isMasterClient) {
			

			playerGo = PhotonNetwork.Instantiate ("Player", SpawnPoints [0].transform.position, Quaternion.identity, 0);
			Rounds = RoundValues [RoundsField.value];
			playerPosition = 0;
		} else {

			playerGo = PhotonNetwork.Instantiate ("Player", SpawnPoints [1].transform.position, Quaternion.identity, 0);
			playerPosition = 1;
		}


		EnableComponents ();

	}


    void EnableComponents()

	{
		
		// On the master the current gun's GunMecanim is on with a 1.5 near clip plane; the other
		// client gets it off, a 0.01 near clip plane and the third-person gun hidden.
		if (PhotonNetwork.isMasterClient) {
			playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.SetActive (true);
			playerGo.transform.Find ("FPSmain").transform.Find ("GunView").gameObject.SetActive (true);

			playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].SetActive (true);
			playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim> ().enabled = true;
			playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().nearClipPlane = 1.5f;

			ShootingButtonEnabled ();
		

		} else {

			playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.SetActive (true);
			playerGo.transform.Find ("FPSmain").transform.Find ("GunView").gameObject.SetActive (true);

			playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].SetActive (true);
			playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().Guns [GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim> ().enabled = false;
			playerGo.transform.Find ("FPSmain").transform.Find ("FPSCamera").gameObject.GetComponent<Camera> ().nearClipPlane = 0.01f;
			playerGo.transform.Find ("FPSmain").GetComponent<GunsSelection> ().thirdPersonGun.SetActive (false);
			RunningButtonEnabled ();

		}


		// These control scripts are enabled only on the player this client spawned.
		playerGo.GetComponent<CharacterMotor> ().enabled = true;

		playerGo.GetComponent<FPSInputController> ().enabled = true;

		playerGo.GetComponent<GunHanddle> ().enabled = true;
		playerGo.GetComponent<FPSController> ().enabled = true;
		playerGo.GetComponent<NetworkCharacter> ().enabled = true;
		playerGo.GetComponent<DamageManager> ().enabled = true;


	}



	public void RespawnAIPlayer()
	{

	}
	#region Facebook Methods



	/// <summary>
	/// Gets Name from facebook 
	/// </summary>
	public void GetMyName()
	{
		string name = "";
		// The callback runs when the Graph reply arrives. The flag is set right after sending, so
		// only one request goes out. PlayerName is taken from the saved NickName, and the fetched
		// name only goes to a local variable and the log.
		if (nameVarCalled == false) {
			string query = "me?fields=name";
			FB.API (query, HttpMethod.GET, result => {
				var dict = Facebook.MiniJSON.Json.Deserialize (result.RawResult) as IDictionary<string, object>;
				print (dict ["name"]);

				name = ((string)dict ["name"]);
				PlayerName = PlayerPrefs.GetString ("NickName");
			});
			nameVarCalled = true;
		}


	}

	public void ShowFriendListCustom()
	{
		GetFriendsPlayingThisGame ();
	}

	public void GetMyPicture()
	{
		if (picVarCalled == false) {
			
			string query = "me/picture?width=100&height=100";
			FB.API(query, HttpMethod.GET, result => {
				// The sprite rectangle uses the 100 by 100 size requested in the query.
				profilepic.sprite = Sprite.Create(result.Texture,new Rect(0, 0, 100, 100),new Vector2(0.5f, 0.5f));

				print ("this is calling");
			});
			picVarCalled = true;
		}


	}



	public void CreateFriend(string name, string id)
	{
		print (name + " has installed your app with id = " + id+" and email is ");
		GameObject friend = Instantiate (friendObject);
		// Each entry is parented under FirendParent; the Image on its first child's first child
		// receives the friend's picture when the request returns.
		friend.transform.parent = FirendParent.transform;
		friend.GetComponentInChildren<Text> ().text = name;
		FB.API (id +"/picture?width=100&height=100", HttpMethod.GET, result => {
			friend.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(result.Texture,new Rect(0, 0, 100, 100),new Vector2(0.5f, 0.5f));

		});


	}



	public void GetFriendsPlayingThisGame()

	{
		
		FriendsPanel.SetActive (true);
		// Old entries are removed before the request. Destroy takes effect at the end of the
		// frame, so childCount stays steady during this loop.
		for (int i = 0; i < FirendParent.transform.childCount; i++) {
			Destroy (FirendParent.transform.GetChild (i).gameObject);
		}

	    string query = "/me/friends";
		FB.API(query, HttpMethod.GET, result =>
			{
				var dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as IDictionary<string, object>;

				// The Graph reply keeps the friend list under "data"; each item is read for its
				// "name" and "id" strings.
				var friends = (List<object>) dict["data"];
				foreach (var friend in friends)
				{

					CreateFriend((string)((Dictionary<string, object>)friend)["name"], (string)((Dictionary<string, object>)friend)["id"]);


				}

			});


	}



	/// <summary>
	/// Button methods assigned in the inspector
	/// </summary>
	public void FBButton()
	{
		fbbuttons.SetActive (true);
	}


	public void Fbback()
	{
		fbbuttons.SetActive (false);
	}

	public void ShootingButtonEnabled()
	{
		// ReloadBtn is left as it is here, while RunningButtonEnabled hides it.
		shootbtn.SetActive (true);
		zoombtn.SetActive (true);
		JumpBtn.SetActive (false);
		SprintBtn.SetActive (false);
	}

	public void RunningButtonEnabled()
	{
		shootbtn.SetActive (false);
		zoombtn.SetActive (false);
		ReloadBtn.SetActive (false);
		JumpBtn.SetActive (true);
		SprintBtn.SetActive (true);
	}


	#endregion

	public void FriendSBack()
	{
		FriendsPanel.SetActive (false);
	}
}
