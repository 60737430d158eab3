/*
 * Manages in-match result screens: round win and loss panels appear after a two-second delay and
 * hide after six seconds, and the end-of-match tally runs as a Photon RPC. The tally compares
 * rounds won on NetworkManagerScript.instance with NetworkCharacter.instance.matchRounds. It
 * updates cash, win count and a win streak in PlayerPrefs and reports achievements and leaderboard
 * scores through StatsHandlerCustom. Continue and Home both leave the Photon room and load
 * MainMenu; Continue also sets the static isContinue flag that MainMenuScript.Start reads to open
 * gun selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuHandler : MonoBehaviour {

    public GameObject pausePanel;
    public GameObject WinPanel;
    public GameObject LoosePanel;
    public GameObject ResultPanel;

    public Text TotalRounds;
    public Text roundsWonText;
    public Text TotalCash;

    public GameObject netwokmanager;
    public Transform spawn;

    /// <summary>
    /// Set in Start, so it points at the most recently started MenuHandler; Start also resets
    /// mCompleted, which the tally sets once the match result is in.
    /// </summary>
    public static MenuHandler instance;
    public static bool mCompleted;

    public static bool isContinue;


    void Start (){
        instance = this;
        mCompleted = false;

    }

    // Update is called once per frame
    void Update () {
	
    }

    public void Restart ()
    {
        // WaitForSeconds uses scaled time, so the coroutines here only advance while timeScale is
        // above zero.
        Time.timeScale = 1;
        WinPanel.SetActive( false );
        LoosePanel.SetActive( false );

        NetworkCharacter.instance.isDead = false;
    }

    public IEnumerator LooseFunction ()
    {
        yield return new WaitForSeconds(2f);
        LoosePanel.SetActive(true);
    }

    public IEnumerator WinFunction ()
    {
        // Incremented before the delay, so the round is counted even if the panel never appears.
        NetworkManagerScript.instance.roundsWon ++;
        yield return new WaitForSeconds(2f);
        WinPanel.SetActive(true);
    }

    public void ResultFunction(){
        ResultPanel.SetActive(true);
    }

    public IEnumerator DisableLoose (){
        // Restores timeScale and clears isDead as Restart does, but for one panel after a
        // six-second wait.
        yield return new WaitForSeconds(6);

        Time.timeScale = 1;
        NetworkCharacter.instance.isDead = false;
        LoosePanel.SetActive( false );
        
    }

    public IEnumerator DisableWin (){
        yield return new WaitForSeconds(6);

        Time.timeScale = 1;
        NetworkCharacter.instance.isDead = false;
        WinPanel.SetActive( false );

    }

    /// <summary>
    /// PunRPC lets this be called over the network; each client tallies against its own
    /// PlayerPrefs.
    /// </summary>
    [PunRPC]
    public void GameCompletedFunctionCustom(){
        PlayerPrefs.SetInt("MatchesPlayed",PlayerPrefs.GetInt("MatchesPlayed",0)+1);
        ResultPanel.SetActive(true);
        mCompleted = true;

        // The threshold uses integer division. With 5 rounds, 5/2 is 2, so 3 wins is a match win.
        // A draw is exactly half the rounds won, so only an even round count can end in one.
        if(NetworkManagerScript.instance.roundsWon > (NetworkCharacter.instance.matchRounds/2)){
            
            // GetInt without a default returns 0 for a missing key, so the first win stores 100.
            PlayerPrefs.SetInt("CashEarned",PlayerPrefs.GetInt("CashEarned")+100);
            PlayerPrefs.SetInt("MatchesWon",PlayerPrefs.GetInt("MatchesWon",0) + 1);
            if(PlayerPrefs.GetInt("MatchesWon",0) == 60){
                StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_60_WINS");
            }
            StatsHandlerCustom.__instance.AddScoreToLeaderBoardCustom(PlayerPrefs.GetInt("MatchesWon" ,0),"YOUR_LEADERBOARD_ID_MATCHES_WON");
            // MatchesWonAch is the current win streak: plus one per match win, reset to 0 on a
            // loss, unchanged on a draw.
            PlayerPrefs.SetInt("MatchesWonAch",PlayerPrefs.GetInt("MatchesWonAch",0)+1);
            StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_FIRST_WIN");
            print("You have won the match");
        }
        
        else if(NetworkManagerScript.instance.roundsWon * 2 == NetworkCharacter.instance.matchRounds){
            // For example, 2 rounds won of 4 gives 2 * 2 == 4, a draw worth 50.
            PlayerPrefs.SetInt("CashEarned",PlayerPrefs.GetInt("CashEarned")+50);
            print("Match Tied");

        }

        else{
            PlayerPrefs.SetInt("MatchesWonAch",0);
            print("You have lost the match");
        }

        // A clean sweep also satisfies the win branch above, so both run.
        if(NetworkManagerScript.instance.roundsWon == NetworkCharacter.instance.matchRounds){
            StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_ALL_ROUNDS");
        }

        // Only exact streak values match, so a streak of 3 unlocks nothing, and reaching 5 unlocks
        // only the five-win achievement on that match.
        switch(PlayerPrefs.GetInt("MatchesWonAch")){
            case 2:StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_STREAK_2");
                break;

            case 5:StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_STREAK_5");
                break;
            
            case 10:StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_STREAK_10");
                break;
            
            case 15:StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_STREAK_15");
                break;

            case 20:StatsHandlerCustom.__instance.UnlockAchievementCustom("YOUR_ACHIEVEMENT_ID_STREAK_20");
                break;
            
            default:break;
        }



        TotalRounds.text = NetworkCharacter.instance.matchRounds.ToString();
        roundsWonText.text = NetworkManagerScript.instance.roundsWon.ToString();
        // Shows the total after this match's cash award.
        TotalCash.text = "$" + PlayerPrefs.GetInt("CashEarned").ToString();
		AdsManagerCustom._Instance.ShowVideoAdCustom ();


    }


    public void Continue(){
        
        // A static field keeps its value across the scene load below, which is how MainMenuScript
        // sees it.
        isContinue = true;
        PhotonNetwork.LeaveRoom();
        SceneManager.LoadScene("MainMenu");
    }

    

    public void Home(){
        
        PhotonNetwork.LeaveRoom();
        SceneManager.LoadScene("MainMenu");

    }
    
}
