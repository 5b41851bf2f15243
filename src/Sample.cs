/*
 * A test scene that shows ad sequence 0 on a button press and counts clicks. A second button plays
 * a Unity Ads rewarded video whose finished result adds one to money, shown every frame. Pressing
 * R reloads the current scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Sample : MonoBehaviour {

	public Text text;
	public Text txtRewarded;

	int count=0;

	int money=0;
	public void  ButtonClick()
	{
		WCSdk.Instance.ShowSequence(0);

		// Post-increment prints the count from before the click, so the first click shows 0.
		text.text = " Button Clicked "+count++;
	}

	public void btnReward()
	{
		ShowAd();
	}

	public void Start()
	{
		WCSdk.Instance.LogScreen ("Main Menu");
	}
	public void Update()
	{
		if (Input.GetKeyDown (KeyCode.R)) {
			Debug.Log("Reloading Level");
			Application.LoadLevel (Application.loadedLevel);
		}
		txtRewarded.text = money.ToString ();
	}

	// Implement a function for showing a rewarded video ad:
	 public void ShowAd(string zone = "rewardedVideoZone") {
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhanler;

		// If the zone is not ready, nothing is shown and no callback runs.
		if (Advertisement.IsReady(zone)) {
			Advertisement.Show(zone, options);
		}
	}

	// Implement SHOWRESULT handler for the Ad for rewarded content: 
	private void AdCallbackhanler(ShowResult result) {
		// Only Finished adds money; Skipped matches no case and has no effect.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log("Ad Finished. Rewarding player...");
			money++;
			break;
		case ShowResult.Failed:
			Debug.Log("Ad failed");
			break;
		}	}
}
