/*
 * Drives the game end to end through its host. A static constructor boots one shared run from the
 * Splash scene. Each test then loads a scene, plays it with text commands sent to Program.Run, and
 * checks scene objects, preferences and console output. All console output collects in one
 * StringWriter, and Take returns what has built up and clears it. Tests share static state such as
 * Preferences, Time.timeScale, Advertisement flags and the preferences file, so several of them
 * put back what they change.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One running game, as the host builds it, shared by every test: the splash has run and the menu's
/// late ad has come and gone. Each test loads the scene it needs and plays it as a player would.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives all console output once the static constructor redirects it; tests read it only
    /// through Take, which empties it.
    /// </summary>
    static readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Output of the start-up run, kept because the live log is cleared before every test; the
    /// banner test reads it.
    /// </summary>
    static readonly string startLog;
    /// <summary>
    /// True when the first ad sequence entry no longer reports IsFirst after start-up; the late-ad
    /// test reads this as proof that the menu's late ad used the first show.
    /// </summary>
    static readonly bool lateAdTookFirstShow;

    static GameTests()
    {
        // Deletes any file left by an earlier run, so levels, unlocks and fuel start from
        // defaults; File.Delete does nothing when the file is absent.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
        File.Delete(PlayerPrefs.path);
        // Redirects output before any scene loads, so the splash and menu output from start-up
        // lands in log.
        System.Console.SetOut(log);
        Scenes.Register();
        Engine.Load("Splash");
        // The splash test sees MainMenu appear between 1.9 and 2.1 seconds, so 4.5 seconds passes
        // that switch and leaves the menu running for a while.
        Engine.Run(4.5f);
        startLog = Take();
        lateAdTookFirstShow = !WCSdk.Instance.adSequence[0].IsFirst;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so clearing here drops output left by start-up or
    /// by the previous test.
    /// </summary>
    public GameTests() => Take();

    static string Take()
    {
        var text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>
    /// Runs the commands in order; they take the forms "click Object Method arg", "wait seconds"
    /// and "key Name".
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Run(line);
    }

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Resets timeScale in case an earlier test paused the game, and stores the level before
    /// GamePlay1 loads. One frame then runs, and the log is cleared so the level's start-up output
    /// stays out of the assertions.
    /// </summary>
    static void Level(int level)
    {
        Time.timeScale = 1;
        Preferences.Instance.Level = level;
        Engine.Load("GamePlay1");
        Engine.Frame();
        Take();
    }

    /// <summary>
    /// One excavator round trip: drive forward for the length of the given wait, reverse, then wait
    /// 1.4 seconds to return. In level 1, Trip("wait 0.7") delivers the single load the quota
    /// needs.
    /// </summary>
    static void Trip(string forward) => Do("click Excavator set_mMovementInputValue 1", forward,
        "click Excavator set_mMovementInputValue -1", "wait 1.4");

    [Fact]
    public void Splash_StartsIndicatorThenLoadsMainMenuAfterTwoSeconds()
    {
        Engine.Load("Splash");
        Engine.Run(1.9f);
        Assert.Contains("Activity indicator started", Take());
        Assert.Equal("Splash", Engine.scene);
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void MainMenu_RestoresGameShowsPanelsAndExitDialog()
    {
        // Starts from paused time, paused audio and a zero sleep timeout, so the assertions show
        // that the menu itself restores them.
        Time.timeScale = 0;
        AudioListener.pause = true;
        Screen.sleepTimeout = 0;
        Engine.Load("MainMenu");
        Engine.Frame();
        var promo = Find("CrossPromo").GetComponent<Animator>();
        Assert.Equal((1f, false, SleepTimeout.NeverSleep, "promoMenu"), (Time.timeScale, AudioListener.pause, Screen.sleepTimeout, promo.state));
        Assert.NotNull(Find("MainMenuPanel"));
        Assert.All(new[] { "LevelSelect", "Help", "ExitDialog", "PleaseWait" }, p => Assert.Null(Find(p)));
        Assert.Contains("HandleInterstitialLoaded", Take());
        Do("click Menu Play");
        Assert.Equal("promoLevel", promo.state);
        Do("click Menu btnBackToMenu");
        Assert.Null(Find("LevelSelect"));
        Assert.Equal("promoMenu", promo.state);
        Do("click Menu Help");
        Assert.NotNull(Find("Help"));
        // CloseHelp hides Help, and Escape then opens the exit dialog.
        Do("click Menu CloseHelp", "key Escape");
        Assert.Null(Find("Help"));
        Assert.NotNull(Find("ExitDialog"));
        Do("click Menu NoExit");
        Assert.Null(Find("ExitDialog"));
        // YesExit sets Engine.quit, which is cleared afterwards so later tests do not see it.
        Do("click Menu Exit", "click Menu YesExit");
        Assert.NotNull(Find("ExitDialog"));
        Assert.True(Engine.quit);
        Engine.quit = false;
    }

    [Fact]
    public void MainMenu_LateAdTakesTheFirstShowOnTheFirstVisitOnly()
    {
        Assert.True(lateAdTookFirstShow);
        // A second MainMenu visit runs past 2.1 seconds without any interstitial opening.
        Engine.Load("MainMenu");
        Engine.Run(2.1f);
        Assert.DoesNotContain("HandleInterstitialOpened", Take());
    }

    [Fact]
    public void StoreLinks_OpenMoreFunAndRateUsURLs()
    {
        Engine.Load("MainMenu");
        Do("click Menu MoreFun", "click Menu Rate");
        Assert.Equal("OpenURL market://search?q=pub:Developer\nOpenURL market://details?id=com.developer.game\n", Take());
    }

    [Fact]
    public void ChoosingALevel_SavesItAndLoadsGamePlayThroughLoading()
    {
        Engine.Load("MainMenu");
        Engine.Frame();
        // Choosing _3 saves level 3 both in Preferences and under level_loaded_index, and shows
        // the wait panel. Loading follows after about 1.1 seconds and GamePlay1 0.2 seconds later.
        Do("click Menu Play", "click Menu _3");
        Assert.NotNull(Find("PleaseWait"));
        Assert.Equal((3, 3), (Preferences.Instance.Level, PlayerPrefs.GetInt("level_loaded_index")));
        Engine.Run(1.1f);
        Assert.Equal("Loading", Engine.scene);
        Engine.Run(0.2f);
        Assert.Equal("GamePlay1", Engine.scene);
    }

    [Fact]
    public void Driving_TurnsOnlyWhileMovingAndTakesAIInput()
    {
        Level(1);
        var body = Find("Excavator").GetComponent<Rigidbody>();
        // Turning alone for 0.2 seconds leaves the rotation at identity (w = 1) and the body at
        // the origin.
        Do("click Excavator set_mTurnInputValue 1", "wait 0.2");
        Assert.Equal((1f, 0f), (body.rotation.w, body.position.magnitude));
        // With the turn input still held, half a second of forward input ends with the body facing
        // +x and 3.5 to 4 units along x.
        Do("click Excavator set_mMovementInputValue 1", "wait 0.5");
        Assert.Equal(1f, body.transform.forward.x, 3);
        Assert.InRange(body.position.x, 3.5f, 4f);
        // Calling Move(0, -1) directly drives the body backwards to between -2.5 and -2 on x.
        body.GetComponent<CharControls>().Move(0, -1);
        Engine.Run(0.5f);
        Assert.InRange(body.position.x, -2.5f, -2f);
        body.GetComponent<CharControls>().enabled = false;
        Assert.True(body.isKinematic);
    }

    [Fact]
    public void Driving_ClimbsToFlightHeightAndDescendsToGround()
    {
        Level(1);
        var body = Find("Excavator").GetComponent<Rigidbody>();
        // Two seconds of upward input climbs to 11–11.3, and two seconds of downward input returns
        // to near 0.
        Do("click Excavator set_m_ShouldMoveUp 1", "wait 2");
        Assert.InRange(body.position.y, 11f, 11.3f);
        Do("click Excavator set_m_ShouldMoveDown 1", "wait 2");
        Assert.InRange(body.position.y, -0.05f, 0.2f);
    }

    [Fact]
    public void Driving_ResetEasesInputToZeroInATenthOfASecond()
    {
        Level(1);
        var body = Find("Excavator").GetComponent<Rigidbody>();
        Do("click Excavator set_mMovementInputValue 1", "click Excavator set_mTurnInputValue 1", "wait 0.1",
            "click Excavator ResetTurnValue", "wait 0.12");
        var turned = body.rotation;
        // The rotation holds after the turn reset. The body still gains z between 0.04 and 0.14
        // seconds after the movement reset, then stays still from 0.14 to 0.34 seconds, which fits
        // input easing out over about a tenth of a second.
        Do("click Excavator ResetMovementValue", "wait 0.04");
        Assert.Equal(turned, body.rotation);
        var z = body.position.z;
        Do("wait 0.1");
        Assert.True(body.position.z > z);
        z = body.position.z;
        Do("wait 0.2");
        Assert.Equal(z, body.position.z);
    }

    [Fact]
    public void Digging_DropInTrailerCountsAndActivatesTruckAtQuota()
    {
        Level(1);
        Trip("wait 0.7");
        // One load meets level 1's quota. The load moves from the bucket to the trailer, the arrow
        // points along -z, the excavator's controls are disabled, and the truck becomes
        // non-kinematic with StopPoint1 shown.
        Assert.Equal("Fossils Collected 1/1", Find("FossilsText").GetComponent<Text>().text);
        Assert.NotNull(Find("TrailerLoad1"));
        Assert.Null(Find("BucketLoad"));
        Assert.Equal(-1f, Find("Arrow").transform.forward.z, 3);
        Assert.False(Find("Excavator").GetComponent<CharControls>().enabled);
        Assert.False(Find("Truck").GetComponent<Rigidbody>().isKinematic);
        Assert.NotNull(Find("StopPoint1"));
    }

    [Fact]
    public void Digging_LevelTwoNeedsTwoLoads()
    {
        Level(2);
        Trip("wait 0.7");
        Assert.Equal("Fossils Collected 1/2", Find("FossilsText").GetComponent<Text>().text);
        Assert.True(Find("Truck").GetComponent<Rigidbody>().isKinematic);
        Assert.Null(Find("StopPoint2"));
        // The second trip drives forward for 1.4 seconds, and only then do TrailerLoad2 and
        // StopPoint2 appear.
        Trip("wait 1.4");
        Assert.NotNull(Find("TrailerLoad2"));
        Assert.NotNull(Find("StopPoint2"));
    }

    [Fact]
    public void Delivering_CircleShowsMarkerThenCompletesLevel()
    {
        Level(1);
        Trip("wait 0.7");
        // Drive the truck for 1.5 seconds and release it. After 1.9 seconds in the circle the
        // marker shows but the panel does not; 0.2 seconds more completes the level.
        Do("click Truck set_mMovementInputValue 1", "wait 1.5", "click Truck ResetMovementValue", "wait 1.9");
        Assert.NotNull(Find("UnloadHere"));
        Assert.Null(Find("LevelCompletePanel"));
        Do("wait 0.2");
        Assert.NotNull(Find("LevelCompletePanel"));
        // Leaving the circle hides the marker, and coming back after completion does not send the
        // completion a second time.
        Do("click Truck set_mMovementInputValue 1", "wait 0.5");
        Assert.Null(Find("UnloadHere"));
        Do("click Truck set_mMovementInputValue -1", "wait 0.5", "wait 2");
        Assert.Single(Regex.Matches(Take(), "Sending lvl complete"));
    }

    [Fact]
    public void Delivering_UnloadingPointDampsTruckAndCompletesLevel()
    {
        Level(2);
        Trip("wait 0.7");
        Trip("wait 1.4");
        var truck = Find("Truck").GetComponent<Rigidbody>();
        // The truck starts at a z velocity of 10 and ends at 9 after this drive, the damping the
        // test name credits to the unloading point.
        truck.velocity = new Vector3(0, 0, 10);
        Do("click Truck set_mMovementInputValue 1", "wait 2.3", "click Truck ResetMovementValue");
        Assert.Equal(9f, truck.velocity.z, 3);
        Do("wait 1");
        Assert.NotNull(Find("LevelCompletePanel"));
        Do("wait 3");
    }

    [Fact]
    public void LevelComplete_UnlocksNextLevelAndReturnsToMenu()
    {
        // Completing level 3 from an unlock of 1 raises the unlock to 4 and writes levelUnlock=4.
        // Completing level 2 afterwards does not lower it, and each completion returns to MainMenu
        // after 3.1 seconds.
        Preferences.Instance.LevelUnlock = 1;
        Level(3);
        Find("GameManager").SendMessage("LevelComplete");
        Assert.NotNull(Find("LevelCompletePanel"));
        Assert.Equal(4, Preferences.Instance.LevelUnlock);
        Assert.Contains("levelUnlock=4", File.ReadAllText(PlayerPrefs.path));
        Do("wait 3.1");
        Assert.Equal("MainMenu", Engine.scene);
        Level(2);
        Find("GameManager").SendMessage("LevelComplete");
        Assert.Equal(4, Preferences.Instance.LevelUnlock);
        Do("wait 3.1");
    }

    [Fact]
    public void FuelVideo_PausesAndRewardsOnlyAFinishedVideo()
    {
        Level(1);
        var ads = Find("UnityAds").GetComponent<UnityAdsControl>();
        Preferences.Instance.Fuel = 10;
        // Opening the dialog pauses time, and a finished video sets fuel to 100 and resumes.
        Do("click UnityAds ShowVideoAdDialog");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("FuelDialog"));
        Do("click UnityAds VideoAdPlay");
        Assert.Equal((100f, 1f), (Preferences.Instance.Fuel, Time.timeScale));
        Assert.Null(Find("FuelDialog"));
        Preferences.Instance.Fuel = 10;
        Do("click UnityAds ShowVideoAdDialog", "click UnityAds VideoAdDeclinePlay");
        Assert.Equal((1f, true), (Time.timeScale, ads.hasMadeChoice));
        // A skipped video resumes time but gives no reward, so fuel stays at 10; the result is
        // then set back to Finished.
        Advertisement.result = ShowResult.Skipped;
        Do("click UnityAds ShowVideoAdDialog", "click UnityAds VideoAdPlay");
        Advertisement.result = ShowResult.Finished;
        Assert.Equal((10f, 1f), (Preferences.Instance.Fuel, Time.timeScale));
        Do("click UnityAds ShowVideoAdDialog");
        Advertisement.isInitialized = false;
        Do("click UnityAds VideoAdPlay");
        Assert.Equal(1f, Time.timeScale);
        // With ads uninitialized and the choice flag cleared, opening the dialog shows nothing,
        // keeps time running and sets hasMadeChoice.
        ads.hasMadeChoice = false;
        Do("click UnityAds ShowVideoAdDialog");
        Advertisement.isInitialized = true;
        Assert.Equal((1f, true), (Time.timeScale, ads.hasMadeChoice));
        Assert.Null(Find("FuelDialog"));
    }

    [Fact]
    public void Ads_BannerLoadsAndChoosingALevelShowsAnInterstitialThatIsReplaced()
    {
        // The banner loaded during start-up, so only startLog holds that output.
        Assert.Contains("HandleAdLoaded", startLog);
        Engine.Load("MainMenu");
        Engine.Frame();
        Take();
        Do("click Menu _1");
        // Picking a level opens and closes an interstitial, then loads a replacement.
        Assert.Matches("Opened(.|\n)*Closed(.|\n)*HandleInterstitialLoaded", Take());
        Do("wait 1.2");
    }

    [Fact]
    public void Ads_ShowSequenceSkipsFirstRotatesAndFailsOver()
    {
        Level(1);
        var sdk = WCSdk.Instance;
        var kept = sdk.adSequence;
        sdk.AdMob_RequestInterstitial();
        // A one-entry sequence rotating UnityAds then AdMob, with AdMob as failover; the saved
        // sequence is restored afterwards.
        sdk.adSequence = new[] { new AdSequence { adSequence = new[] { AdNetwork.UnityAds, AdNetwork.AdMob }, failOver = AdNetwork.AdMob } };
        Take();
        // The first call shows nothing and the second shows the UnityAds video. The third opens
        // the AdMob interstitial requested above, and with UnityAds uninitialized the fourth fails
        // over to AdMob.
        sdk.ShowSequence(0);
        Assert.Equal("", Take());
        sdk.ShowSequence(0);
        Assert.Equal("Video shown\n", Take());
        sdk.ShowSequence(0);
        Assert.Contains("HandleInterstitialOpened", Take());
        Advertisement.isInitialized = false;
        sdk.ShowSequence(0);
        Advertisement.isInitialized = true;
        sdk.adSequence = kept;
        Assert.Contains("HandleInterstitialOpened", Take());
    }

    [Fact]
    public void Ads_FailedInterstitialRetriesAndStopsAfterTheTwentyFirstFailure()
    {
        var adMob = new AdMob();
        // In this host the request fails to load, and retries go on until 21 failures are logged;
        // after that, ShowInterstitial returns false.
        adMob.RequestInterstitial("");
        Assert.Equal(21, Regex.Matches(Take(), "HandleInterstitialFailedToLoad event").Count);
        Assert.False(adMob.ShowInterstitial());
    }

    [Fact]
    public void Sample_CountsClicksAndRewardsAndReloadsOnR()
    {
        Engine.Load("Sample");
        // After one click and one reward, the text reads " Button Clicked 0" and the reward count
        // is 1; pressing R reloads the scene and the count goes back to 0.
        Do("wait 0.02", "click Sample ButtonClick", "click Sample btnReward", "wait 0.02");
        Assert.Contains("Screen viewed: Main Menu", Take());
        Assert.Equal((" Button Clicked 0", "1"), (Find("Text").GetComponent<Text>().text, Find("Rewarded").GetComponent<Text>().text));
        Do("key R", "wait 0.02");
        Assert.Equal("0", Find("Rewarded").GetComponent<Text>().text);
    }

    [Fact]
    public void Preferences_SavesEverySetAndResetRestoresDefaults()
    {
        var p = Preferences.Instance;
        p.Engine = 70;
        p.Steering = 25;
        p.Brake = 45;
        p.Control = 2;
        p.Score = 9;
        p.RateUs = 1;
        // Each setter writes the file straight away, and Assert.Subset allows other keys to be
        // present too.
        Assert.Subset(new HashSet<string>(File.ReadAllLines(PlayerPrefs.path)),
            new HashSet<string> { "score=9", "rateUs=1", "engine=70", "steering=25", "brake=45", "control=2" });
        // Reset restores the default values and empties the file.
        p.Reset();
        Assert.Equal((1, 1, 0, 60f, 20f, 40f, 90f, 1), (p.Level, p.LevelUnlock, p.Score, p.Engine, p.Steering, p.Brake, p.Fuel, p.Control));
        Assert.Equal("", File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void Scenery_WheelsSpinTextureScrollsAndOnlyTheFirstObjectIsKept()
    {
        Level(1);
        var wheel = Find("Wheels").transform;
        var before = wheel.forward;
        // One frame turns the wheel about its x axis, since forward changes while its x stays 0.
        Engine.Frame();
        Assert.NotEqual(before, wheel.forward);
        Assert.Equal(0f, wheel.forward.x, 5);
        // The water's texture offset x is half the game time before this frame.
        Assert.Equal((Time.time - Time.deltaTime) * 0.5f, Find("Water").GetComponent<Renderer>().material.mainTextureOffset.x, 3);
        // The WCSdk object found is the singleton's own. Added copies of DontDestroyOnLoad and
        // StayAwake are removed, and StayAwake still sets NeverSleep first.
        Assert.True(Find("WCSdk") == WCSdk.Instance.gameObject);
        Screen.sleepTimeout = 0;
        new GameObject("Copy").AddComponent<DontDestroyOnLoad>();
        new GameObject("Copy2").AddComponent<StayAwake>();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Null(Find("Copy"));
        Assert.Null(Find("Copy2"));
    }
}
