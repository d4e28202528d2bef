// Stand-ins for the billing (GoogleIAB), ads (HeyzapAds, HZInterstitialAd) and analytics (FlurryAgent)
// plug-ins. Billing answers unpaid; only a test's own call to answer_paid makes it answer paid.
using UnityEngine;

public static class GoogleIAB
{
    static bool paid;

    public static void init(string publicKey) { }

    public static void answer_paid(bool value) { paid = value; }

    public static bool purchaseProduct(string sku)
    {
        Debug.Log("Billing: " + sku + (paid ? " paid" : " not paid"));
        return paid;
    }
}

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;
    public static void start(int options) { Debug.Log("Heyzap: ads started"); }
}

public static class HZInterstitialAd
{
    public static void show(string tag) { Debug.Log("Heyzap: interstitial ad (" + tag + ")"); }
}

public class FlurryAgent
{
    public static readonly FlurryAgent Instance = new FlurryAgent();
    public void onStartSession(string apiKey) { Debug.Log("Flurry: session started with key " + apiKey); }
    public void logEvent(string eventName) { Debug.Log("Flurry: event " + eventName); }
}
