// Stand-ins for the services behind the game: Unity Ads, Unity's Social API (Google Play achievements and
// leaderboards) and Unity IAP's codeless purchase button. No network here: each prints one line of what it
// did, and the store answers unpaid unless a test says otherwise.
using System;
using UnityEngine.Events;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Console.WriteLine("Advertisement.Show: video ad");
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Social.ReportProgress " + achievementID + " " + progress);
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Social.ReportScore " + score + " " + board);
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.Purchasing
{
    /// <summary>A purchase button wired in the inspector to what runs when the store answers.</summary>
    public class IAPButton : MonoBehaviour
    {
        static bool paid;
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();
        public UnityEvent onPurchaseFailed = new UnityEvent();

        /// <summary>For tests only: makes the store answer paid, or unpaid again.</summary>
        public static void StoreAnswersPaidInTests(bool value) { paid = value; }

        public void PurchaseProduct()
        {
            Console.WriteLine("Store: " + productId + (paid ? " paid" : " not paid"));
            (paid ? onPurchaseComplete : onPurchaseFailed).Invoke();
        }
    }
}
