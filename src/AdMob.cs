/*
 * Wraps the Google Mobile Ads banner and interstitial objects and keeps one interstitial loaded
 * for reuse. RequestInterstitial must run first on the interstitial side, since the reload path
 * destroys the current object and requests again with the stored id. Closing a shown interstitial
 * and a failed load both go through ReinitializeIterstitial, so a fresh ad is fetched after each
 * show. Once failures pass the retry limit, ShowInterstitial returns false from then on. The
 * banner handlers only log.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMob
{
    public BannerView bannerView;
    private InterstitialAd interstitial;
    /// <summary>
    /// Set when Show is called and cleared by each new request, so one loaded ad is shown at most
    /// once.
    /// </summary>
    bool interstitialShowed = false;
    /// <summary>
    /// Set once failed loads pass the retry limit; nothing in this class clears it.
    /// </summary>
    bool interstitialStopped = false;
    /// <summary>
    /// Counts every failed interstitial load over this object's life; a successful load does not
    /// reset it.
    /// </summary>
    int interstitialFailedCounter = 0;
    /// <summary>
    /// Kept so reloads after a close or a failure reuse the same ad unit id.
    /// </summary>
    string interstitialID;

    public void RequestBanner(string adID, AdSize adSize, AdPosition adPosition)
    {
        // Each call builds a new view with the given unit id, size and position.
        bannerView = new BannerView(adID, adSize, adPosition);
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Creates a new interstitial object, keeps its id for retries, attaches the handlers, sends the
    /// ad request and clears the shown flag.
    /// </summary>
    public InterstitialAd RequestInterstitial(string adID)
    {
        interstitialID = adID;
        interstitial = new InterstitialAd(adID);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(createAdRequest());

        interstitialShowed = false;

        return interstitial;
    }

    /// <summary>
    /// Requires an earlier RequestInterstitial call; otherwise interstitial is null and Destroy
    /// throws.
    /// </summary>
    public void ReinitializeIterstitial()
    {
        // The old object is destroyed before the new request replaces the field, so handlers stay
        // attached only to the new object.
        interstitial.Destroy();
        RequestInterstitial(interstitialID);
        interstitialShowed = false;
    }

    /// <summary>
    /// Every request carries the same color_bg extra and nothing else.
    /// </summary>
    AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    /// <summary>
    /// Returns true only when the ad was handed to Show: it exists, has loaded, has not been shown
    /// since the last request, and retries are not exhausted. Otherwise it returns false and does
    /// nothing.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded() && !interstitialShowed && !interstitialStopped)
        {
            // Marked before Show, since closing it requests the next one, which clears the flag.
            interstitialShowed = true;
            interstitial.Show();
            return true;
        }
        return false;
    }

    #region interstitial callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: "
                            + args.Message);

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");

    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
        Debug.Log(args.ToString());
        // Post-increment compares the old count: failures 1 to 20 see 0 to 19 and reload, while
        // the 21st sees 20 and stops retrying.
        if (interstitialFailedCounter++ < 20)
        {
            ReinitializeIterstitial();
        }
        else
        {
            interstitialStopped = true;
        }
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");

        // Reloading on close keeps the next interstitial ready and clears the shown flag that
        // ShowInterstitial set.
        ReinitializeIterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }
    #endregion
}
