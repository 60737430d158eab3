using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows video ads for the menus and the match result, unless ads were removed by the unlock-all purchase.
/// </summary>
public class AdsManagerCustom : MonoBehaviour
{
    public static AdsManagerCustom _Instance;

    void Awake()
    {
        _Instance = this;
    }

    public void ShowVideoAdCustom()
    {
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            return;
        }
        Advertisement.Show();
    }
}
