/*
 * StatsHandlerCustom keeps the last-awakened instance in a static field and passes achievement
 * unlocks, always at 100 percent, and leaderboard scores to Social, printing whether each report
 * succeeded.
 */
using UnityEngine;

/// <summary>
/// Reports achievements and leaderboard scores through Unity's Social API.
/// </summary>
public class StatsHandlerCustom : MonoBehaviour
{
    public static StatsHandlerCustom __instance;

    void Awake()
    {
        __instance = this;
    }

    public void UnlockAchievementCustom(string id)
    {
        Social.ReportProgress(id, 100.0, success => print("Achievement " + id + (success ? " unlocked" : " failed")));
    }

    public void AddScoreToLeaderBoardCustom(int score, string id)
    {
        Social.ReportScore(score, id, success => print("Score " + score + (success ? " posted" : " failed")));
    }
}
