/*
 * Synchronises a networked player character over Photon and drives the flow of rounds. The owning
 * client streams position, rotation and the Forward and zoom animator values, while other clients
 * store them and ease toward them in Update. The Die, Win and AIDead RPCs mark the player dead for
 * a few seconds and start MenuHandler screens. AIDead also increments the room's roundsPlayed
 * property and asks the master client to compare it with the room's rounds setting; reaching that
 * setting runs MatchCompleted on every client.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NetworkCharacter : Photon.MonoBehaviour
{   

    /// <summary>
    /// Start assigns this, so with several characters it holds whichever ran Start last.
    /// </summary>
    public static NetworkCharacter instance;

    private float speed;
    private float realSpeed;
    public delegate void Respawn(float time);

    public int matchRounds;

    public event Respawn RespawnMe;

    private float health;
    public Animator anim;
    public bool isDead;
    private GameObject[] spawnPoints;

    private GameObject[] players;

    public GameObject dummySniper;

    // Name tag of the player
    public string playerNameFb;

    bool canCall;
    private Vector3 realPosition = Vector3.zero;
    private Quaternion realRotation = Quaternion.identity;
    private float currentHealth;
    private float maxHealth = 100f;

    //LOCAL VARIABLES
    float Speed;
    bool zoom;
    int roundsCompleted;
    //-----------------------------------------

    private void Start()
    {
        instance = this;

        players = GameObject.FindGameObjectsWithTag("Player");
        spawnPoints = GameObject.FindGameObjectsWithTag("spawn");

        currentHealth = maxHealth;

        if (anim == null)
            Debug.LogError("There is nO animator referenced");

        // obtain match rounds
        matchRounds = (int)PhotonNetwork.room.CustomProperties["rounds"];

        print(matchRounds + "match Rounds are");
    }

    void Update()
    {
        // Only remote copies are driven from received state; the owned copy is not moved here.
        if (!photonView.isMine)
        {
            anim.SetFloat("Forward", Speed);

            anim.SetBool("zoom", zoom);

            // A factor of deltaTime*5 closes a share of the gap each frame, about 8% at 60 fps
            // (0.0167*5), so the copy trails the last received value instead of snapping to it.
            transform.position = Vector3.Lerp(transform.position, realPosition, Time.deltaTime * 5.0f);
            transform.rotation = Quaternion.Lerp(transform.rotation, realRotation, Time.deltaTime * 5.0f);
        }
        // increment rounds played
        if (photonView.isMine && Input.GetKeyDown(KeyCode.I))
        {
            ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
            print(PhotonNetwork.room.CustomProperties["roundsPlayed"]);
            int count = (int)PhotonNetwork.room.CustomProperties["roundsPlayed"];
            h.Add("roundsPlayed", ++count);
            PhotonNetwork.room.SetCustomProperties(h);
        }
    }
        

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Writes and reads must keep the same order (position, rotation, Forward, zoom), or the
        // casts on the receiving side get the wrong values.
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(anim.GetFloat("Forward"));
            stream.SendNext(anim.GetBool("zoom"));


        }
        else
        {
            this.realPosition = (Vector3)stream.ReceiveNext();
            this.realRotation = (Quaternion)stream.ReceiveNext();

            this.Speed = (float)stream.ReceiveNext();
            this.zoom = (bool)stream.ReceiveNext();

        }
    }

    void OnGUI()
    {
    }

    [PunRPC]
    public void Die()
    {
        isDead = true;

        currentHealth = maxHealth;

        StartCoroutine(FindObjectOfType<MenuHandler>().LooseFunction());
        // Each client receiving CanChangeTrue sets NetworkManagerScript.instance.canChange two
        // seconds later.
        GetComponent<PhotonView>().RPC("CanChangeTrue", PhotonTargets.All);
        StartCoroutine(FindObjectOfType<MenuHandler>().DisableLoose());
        // isDead stays true for 4 seconds until EnableDeath clears it.
        Invoke("EnableDeath", 4);

        transform.GetChild(0).transform.GetComponent<AudioSource>().Play();
        transform.Find("FPSmain").transform.Find("FPSCamera").gameObject.GetComponent<Camera>().fieldOfView = 60;
        transform.Find("FPSmain").GetComponent<GunsSelection>().Guns[GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim>().Zooming = false;

        print("Player Dead");

    }

    [PunRPC]
    public void Win()
    {
        // CASH INCREMENT BY 10
        PlayerPrefs.SetInt("CashEarned", PlayerPrefs.GetInt("CashEarned", 0) + 10);

        print(PlayerPrefs.GetInt("CashEarned"));

        isDead = true;

        currentHealth = maxHealth;

        StartCoroutine(FindObjectOfType<MenuHandler>().WinFunction());

        StartCoroutine(FindObjectOfType<MenuHandler>().DisableWin());

        Invoke("EnableDeath", 4);

        transform.Find("FPSmain").transform.Find("FPSCamera").gameObject.GetComponent<Camera>().fieldOfView = 60;
        transform.Find("FPSmain").GetComponent<GunsSelection>().Guns[GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim>().Zooming = false;

    }

    [PunRPC]
    public void AIDead()
    {
        isDead = true;

        currentHealth = maxHealth;

        StartCoroutine(FindObjectOfType<MenuHandler>().WinFunction());

        GetComponent<PhotonView>().RPC("CanChangeTrue", PhotonTargets.All);

        StartCoroutine(FindObjectOfType<MenuHandler>().DisableWin());

        // In this path isDead is cleared after 3 seconds rather than 4.
        Invoke("EnableDeath", 3);

        // ROUNDS PLAYED INCREMENT
        IncrementRounds();

    }

    [PunRPC]
    public void IncrementRounds()
    {
        // roundsPlayed must already exist as an int in the room properties. Only this key is sent,
        // and SetCustomProperties merges it into the room's existing properties.
        ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
        print(PhotonNetwork.room.CustomProperties["roundsPlayed"]);
        int count = (int)PhotonNetwork.room.CustomProperties["roundsPlayed"];
        h.Add("roundsPlayed", ++count);
        PhotonNetwork.room.SetCustomProperties(h);

        print("Increment rounds Function Called");

        // The completion check runs only on the master client.
        GetComponent<PhotonView>().RPC("GameCompletedFunction", PhotonTargets.MasterClient);
    }

    [PunRPC]
    public void GameCompletedFunction()
    {
        // Uses the matchRounds value this object read in Start. For example, with matchRounds 3
        // the match ends once roundsPlayed is 3 or more.
        if (matchRounds <= (int)PhotonNetwork.room.CustomProperties["roundsPlayed"])
        {
            GetComponent<PhotonView>().RPC("MatchCompleted", PhotonTargets.All);

            transform.Find("FPSmain").transform.Find("FPSCamera").gameObject.GetComponent<Camera>().fieldOfView = 60;
            transform.Find("FPSmain").GetComponent<GunsSelection>().Guns[GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim>().Zooming = false;

        }
    }

    [PunRPC]
    void CanChangeTrue()
    {
        StartCoroutine(change(2f));
    }

    IEnumerator change(float time)
    {
        yield return new WaitForSeconds(time);
        NetworkManagerScript.instance.canChange = true;
    }

    void EnableDeath()
    {
        isDead = false;
    }

    [PunRPC]
    void MatchCompleted()
    {
        FindObjectOfType<MenuHandler>().GameCompletedFunctionCustom();
    }

    [PunRPC]
    int returnRounds()
    {
        return NetworkManagerScript.Rounds;
    }
}
