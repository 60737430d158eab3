/*
 * Drives the main menu screen: button handlers show and hide panels, open store and policy pages,
 * and show a video ad on some transitions. Start reads static flags set before a scene load by
 * NetworkManagerScript and MenuHandler to decide whether to go straight to gun selection or show
 * the connection-lost panel, and clears each flag after use. Update refreshes the name, cash and
 * wins labels from PlayerPrefs every frame and, when logged in to Facebook, sends one-time Graph
 * API requests for name and picture. A slider sets the volume of the AudioSource on the object
 * tagged SoundController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Facebook;
using Facebook.MiniJSON;

public class MainMenuScript : MonoBehaviour
{


    public Image profilepic;
    /// <summary>
    /// Guards that make GetMyName and GetMyPicture each send their request only once per instance,
    /// even though Update calls them every frame while logged in.
    /// </summary>
    bool picVarCalled;
    bool nameVarCalled;
    string PlayerName;
    public Text playerNameText;
    public Text CashEarnedText;
    public Text MatchesWon;
    public Slider mainSlider;
    public Event sliderEvent;
    GameObject SoundController;

    public GameObject MainMenu;
    public GameObject FBPanel;
    public GameObject GunSelection;
    public GameObject lbPanel;

    public GameObject settingPanel;

    public GameObject ratePanel;
    public GameObject MoreGamesPanel;
    public GameObject exitPanel;
    public GameObject NickNamePanel;
    public GameObject LoadingPanel;
    public GameObject ConnectionLostPanel;

    public InputField nameValue;

    bool settingsOpen;
    public GameObject UnlockAllPanel;

    void Start(){
		// The lambda drops the float, and ValueChangeCheck rereads mainSlider.value instead, so
		// the volume always matches the slider.
		mainSlider.onValueChanged.AddListener ((f) => ValueChangeCheck ());
		if(FB.IsLoggedIn){
            FBPanel.SetActive(false);
        }

        if(NetworkManagerScript.isBack){
            GunSelection.SetActive(true);
            FBPanel.SetActive(false);
            NetworkManagerScript.isBack = false;
        }

        // ValueChangeCheck depends on this lookup having found an object with this tag that has an
        // AudioSource.
        SoundController = GameObject.FindGameObjectWithTag("SoundController");
        // -1 is SleepTimeout.NeverSleep, so the screen stays on while the menu is open.
        Screen.sleepTimeout= -1;

        if(NetworkManagerScript.isLost){
            NetworkManagerScript.isLost =false;
            ConnectionLostPanel.SetActive(true);
        }

        // Cleared once used, as isBack is, so a later menu load starts normally.
        if(MenuHandler.isContinue){
            FBPanel.SetActive(false);
            GunSelection.SetActive(true);
            MenuHandler.isContinue = false;
        }

	}

	void ValueChangeCheck(){
		SoundController.GetComponent<AudioSource>().volume = mainSlider.value;
		print ("Value is " + mainSlider.value);
	}

    public void GunsBack(){
        GunSelection.SetActive(false);
        MainMenu.SetActive(true);
    }

    public void MainBack(){
        FBPanel.SetActive(true);
		AdsManagerCustom._Instance.ShowVideoAdCustom ();
    }

    // Update is called once per frame
    void Update () {
        if(FB.IsLoggedIn){
            GetMyName();
            GetMyPicture();
        }
        
        else{
            PlayerName = "Guest";
        }

        // NickName is written by NameNext; until then the default "Guest" is returned.
        PlayerName = PlayerPrefs.GetString("NickName", "Guest");

        playerNameText.text = PlayerName;
        // For example, a stored value of 250 shows as "$250"; a missing key shows "$0".
        CashEarnedText.text = "$" + PlayerPrefs.GetInt("CashEarned",0).ToString();
        MatchesWon.text = PlayerPrefs.GetInt("MatchesWon",0).ToString();

    }

    public void ShowTutorial(){
        StartCoroutine (PlayVideo("Video.mp4"));
    }

    IEnumerator PlayVideo(string video)
    {
        print("VIdeoPlayed");
        Handheld.PlayFullScreenMovie (video, Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForSeconds(0.1f);

    }

    public void Play(){
        GunSelection.SetActive(true);
    }


    public void SettingButton(){
        // settingsOpen mirrors the panel state, so each press flips it; the ad plays only when the
        // panel opens, not when it closes.
        settingsOpen = !settingsOpen;
        settingPanel.SetActive(settingsOpen);
		if (settingsOpen) {
			AdsManagerCustom._Instance.ShowVideoAdCustom ();

		}
    }

    public void ChangeNameButton(){
        NickNamePanel.SetActive(true);
    }

    public void MoreGames(){
        MoreGamesPanel.SetActive(true);
    }


    public void MoreYes(){
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        MoreGamesPanel.SetActive(false);
    }

    public void MoreNo(){
        MoreGamesPanel.SetActive(false);
    }

	public void RateUs(){
        ratePanel.SetActive(true);
    }

    public void RateYes(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id="+Application.identifier);
        ratePanel.SetActive(false);
    }

    public void RateNo(){
        ratePanel.SetActive(false);
    }


    public void PrivacyPolicyFunction(){
        Application.OpenURL("http://studio.example/privacy.html");
    }


    public void ExitFunction(){
        exitPanel.SetActive(true);
		AdsManagerCustom._Instance.ShowVideoAdCustom ();

    }

    public void ExitYes(){
        Application.Quit();
    }

    public void ExitNo(){
        exitPanel.SetActive(false);

    }

    public void NameBack(){
        NickNamePanel.SetActive(false);
    }

    public void NameNext(){
        // The text is stored as typed, so an empty field stores an empty nickname; NameSet of 1
        // records that a name was chosen.
        PlayerPrefs.SetString("NickName",nameValue.text);
        PlayerPrefs.SetInt("NameSet",1);
        NickNamePanel.SetActive(false);
    }

    public void ShowLb(){
        // Toggles from the panel's own active state rather than from a separate flag like
        // settingsOpen.
        if(lbPanel.activeSelf){
            lbPanel.SetActive(false);
        }
        else{
            lbPanel.SetActive(true);
        }
    }

     public void ConnectionLostContinue(){
        ConnectionLostPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        SceneManager.LoadScene("GamePlay_BackUp");
    }


    public void GetMyName(){

        if(!nameVarCalled){
            string query = "me?fields=name,first_name";

            // The callback runs when the response arrives, but the flag below is set when the
            // request is sent, so a failed request is not sent again.
            FB.API(query,HttpMethod.GET,result=>{
                    var dict = (Dictionary<string,object>)Json.Deserialize(result.RawResult);
                    print(dict["first_name"]);

                    string name = (string)dict["first_name"];

            });

            nameVarCalled = true;
            
        }
    }

     public void GetMyPicture(){
        if(!picVarCalled){
             string query = "me/picture?width=100&height=100";

        FB.API(query,HttpMethod.GET,result=>{
            // The sprite rect is fixed at 100 by 100 to match the width and height asked for in
            // the query.
            profilepic.sprite = Sprite.Create (result.Texture,new Rect(0,0,100,100),new Vector2(0.5f,0.5f));

            print("this is calling");   




        });

        picVarCalled = true;
        }

       
    }

    public void UnlockAllButton(){
        UnlockAllPanel.SetActive(true);
    }

    public void UnlockallBack(){
        UnlockAllPanel.SetActive(false);
    }

    public void UnlockAllSuccess(){
        // Sets the four gun unlock keys and the ad-removal key to 1; UnlockAllFailed only closes
        // the panel.
        PlayerPrefs.SetInt("UnlockGun1",1);
        PlayerPrefs.SetInt("UnlockGun2",1);
        PlayerPrefs.SetInt("UnlockGun3",1);
        PlayerPrefs.SetInt("UnlockGun4",1);
        PlayerPrefs.SetInt("RemoveAds",1);

        UnlockAllPanel.SetActive(false);
    }

    public void UnlockAllFailed(){
        UnlockAllPanel.SetActive(false);
    }

}
