/*
 * Offers a rewarded Unity Ads video in exchange for fuel. Start initializes the ad service when
 * supported and builds one ShowOptions routed to HandleShowResult. ShowVideoAdDialog pauses the
 * game and shows the prompt only when an ad is ready. The play and decline paths and the result
 * callback resume time and set hasMadeChoice. Only a finished video calls
 * GameManager.Instance.RewardFuelFromVideoAd.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UnityAdsControl : MonoBehaviour
{

    public static UnityAdsControl Instance;
    public GameObject UIControl;


    string gameId = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// Left at its default of false, so test mode is off.
    /// </summary>
    bool enableTestMode;

	string zoneId="rewardedVideoZone";
    ShowOptions options ;

	/// <summary>
	/// Set true on each path that ends the offer; this class never clears it.
	/// </summary>
	public bool hasMadeChoice=false;

    #region Setup

    void Awake()
    {
        // The first instance wins; later copies still run but are not reachable through Instance.
        if (Instance == null)
            Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        initUnityAds();
    }

    public void ShowVideoAdDialog()
    {
		if(Advertisement.isInitialized && Advertisement.IsReady(zoneId))
		{
	        // Decline, the result callback and a play with no ad ready set timeScale back to 1.
	        Time.timeScale = 0;
	        UIControl.SetActive(true);	
		}else{
			// No ad is ready, so the choice is treated as made without pausing or prompting.
			hasMadeChoice=true;
		}
    }

    public void HideVideoAdDIalog()
    {
        if (UIControl.activeSelf)
        {
            UIControl.SetActive(false);
        }
    }

    #endregion

    #region AdLogic

    void initUnityAds()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, enableTestMode);
        }
        options = new ShowOptions();
		options.resultCallback = HandleShowResult;
    }

	public void VideoAdPlay()
	{
		if(Advertisement.isInitialized && Advertisement.IsReady(zoneId))
		{
			Advertisement.Show(zoneId, options);
		}else{
			Time.timeScale = 1;
			hasMadeChoice=true;
		}
		// The dialog is hidden whether or not an ad was shown.
		HideVideoAdDIalog ();
	}

    public void VideoAdDeclinePlay()
    {
        Time.timeScale = 1;
		hasMadeChoice=true;
        UIControl.SetActive(false);
    }

    void HandleShowResult(ShowResult result)
    {
        Time.timeScale = 1;
		hasMadeChoice=true;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed.");
                if(GameManager.Instance!=null)
                {
                		GameManager.Instance.RewardFuelFromVideoAd();
                }
                  
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");

                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    #endregion
}
