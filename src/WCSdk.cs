using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

/// <summary>
/// The game's ads and store links, kept across scenes: an AdMob banner and interstitial, Unity Ads
/// videos, and sequences that choose the network for each show.
/// </summary>
public class WCSdk : MonoBehaviour
{
    public static WCSdk Instance;

    public string bannerID;
    public string interstitialID;
    public string moreFunURL;
    public string rateUsURL;
    public AdSequence[] adSequence;

    AdMob adMob = new AdMob();

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        adMob.RequestBanner(bannerID, AdSize.Banner, AdPosition.Bottom);
    }

    public void AdMob_RequestInterstitial()
    {
        adMob.RequestInterstitial(interstitialID);
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }

    public void LogScreen(string screenName)
    {
        Debug.Log("Screen viewed: " + screenName);
    }

    /// <summary>
    /// Shows through the sequence's next network, or its failOver where that one can't show.
    /// </summary>
    public void ShowSequence(int index)
    {
        AdSequence sequence = adSequence[index];
        if (sequence.skipFirst && sequence.IsFirst)
        {
            return;
        }
        AdNetwork network = sequence.adSequence[sequence.Count];
        sequence.Count = (sequence.Count + 1) % sequence.adSequence.Length;
        if (!Show(network))
        {
            Show(sequence.failOver);
        }
    }

    bool Show(AdNetwork network)
    {
        if (network == AdNetwork.AdMob)
        {
            return adMob.ShowInterstitial();
        }
        if (!Advertisement.IsReady())
        {
            return false;
        }
        Advertisement.Show();
        return true;
    }
}
