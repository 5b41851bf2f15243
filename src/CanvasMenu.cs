/*
 * Drives the main-menu canvas. Start resets time and audio, shows only the main panel and requests
 * an interstitial; on the first menu start in the process it also shows ad sequence 0 after two
 * seconds. Buttons switch panels, open links or quit. Each level button stores the level in
 * Preferences and in the level_loaded_index key before calling Loading_Manager.Load_Level(5, 1f,
 * true). The chosen Preferences.Level later selects the fossil count and stop point in SandPicker.
 */
using UnityEngine;

public class CanvasMenu : MonoBehaviour
{

    public GameObject mainMenu;
    public GameObject levelSelect;
    public GameObject help;
    public GameObject exitDial;
    public GameObject pleaseWait;

    /// <summary>
    /// Static, so it survives scene loads and returning to the menu does not schedule the delayed
    /// ad again.
    /// </summary>
    public static bool testAd = false;
    public Animator crossPromoLevel;

    // Use this for initialization
    void Start()
    {
        // timeScale and audio pause are global, so this undoes a pause such as timeScale 0 left by
        // an earlier scene.
        Time.timeScale = 1;
        AudioListener.pause = false;
        help.SetActive(false);

        mainMenu.SetActive(true);
        levelSelect.SetActive(false);
        exitDial.SetActive(false);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        pleaseWait.SetActive(false);
        
        if (WCSdk.Instance)
        {
            WCSdk.Instance.AdMob_RequestInterstitial();

        }
        if (!testAd)
        {
            // Invoke finds lateAd by its name, so renaming the method stops the delayed ad without
            // an error.
            Invoke("lateAd", 2);
            testAd = true;
        }
        crossPromoLevel.Play("promoMenu");
    }

	void lateAd()
	{
        if (WCSdk.Instance)
        {
            WCSdk.Instance.ShowSequence(0);
        }
	}
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitDial.SetActive(true);
        }
    }


    public void btnBackToMenu()
    {
        levelSelect.SetActive(false);
        mainMenu.SetActive(true);
        crossPromoLevel.Play("promoMenu");
    }
    public void Play()
    {
        levelSelect.SetActive(true);
        crossPromoLevel.Play("promoLevel");
    }
    public void Help()
    {
        help.SetActive(true);
    }
    public void CloseHelp()
    {
        help.SetActive(false);
    }
    public void MoreFun()
    {
        Application.OpenURL(WCSdk.Instance.MoreFunURL());
    }
    public void Rate()
    {
        Application.OpenURL(WCSdk.Instance.RateUsURL());
    }
    public void Exit()
    {
        exitDial.SetActive(true);
    }
    public void YesExit()
    {
        Application.Quit();
    }
    public void NoExit()
    {
        exitDial.SetActive(false);
    }
    public void Later()
    {
    }

    public void _1()
    {
        pleaseWait.SetActive(true);
        // The Level setter saves all Preferences at once; SandPicker uses Level minus one as an
        // array index, so level buttons must stay within 1 to 5.
        Preferences.Instance.Level = 1;
        PlayerPrefs.SetInt("level_loaded_index", 1);
        Loading_Manager.Instance.Load_Level(5, 1f, true);
    }
    public void _2()
    {
        pleaseWait.SetActive(true);
        Preferences.Instance.Level = 2;
        PlayerPrefs.SetInt("level_loaded_index", 2);
        Loading_Manager.Instance.Load_Level(5, 1f, true);
    }
    public void _3()
    {
        pleaseWait.SetActive(true);
        Preferences.Instance.Level = 3;
        PlayerPrefs.SetInt("level_loaded_index", 3);
        Loading_Manager.Instance.Load_Level(5, 1f, true);
    }
    public void _4()
    {
        pleaseWait.SetActive(true);
        Preferences.Instance.Level = 4;
        PlayerPrefs.SetInt("level_loaded_index", 4);
        Loading_Manager.Instance.Load_Level(5, 1f, true);
    }
    public void _5()
    {
        pleaseWait.SetActive(true);
        Preferences.Instance.Level = 5;
        PlayerPrefs.SetInt("level_loaded_index", 5);
        Loading_Manager.Instance.Load_Level(5, 1f, true);
    }
}
