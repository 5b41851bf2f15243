// Console host: does the engine's part for the game. It builds in code the objects each scene holds, runs
// frames through the engine stand-in's loop and feeds a player's input, one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene is a name, a build index and a builder. Application.LoadLevel(int) and
    /// Loading_Manager.Load_Level find scenes by index, so GameManager's Load_Level(1, ...) goes
    /// back to MainMenu.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Splash", 0, Splash);
        Engine.Register("MainMenu", 1, MainMenu);
        Engine.Register("GamePlay1", 2, GamePlay1);
        Engine.Register("Sample", 3, Sample);
        Engine.Register("Loading", 5, Loading);
    }

    /// <summary>
    /// Every object starts active, and its constructor registers it with the engine. A collider is
    /// added only for a positive radius, so an object made with radius 0 never gets trigger
    /// messages.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, string tag = "Untagged", float radius = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0, z);
        if (radius > 0)
            go.AddComponent<Collider>().radius = radius;
        return go;
    }

    /// <summary>
    /// Make's only component is a collider, so a script added to this object later is not woken
    /// until its first SetActive(true).
    /// </summary>
    static GameObject Hidden(string name, float x = 0, float z = 0, string tag = "Untagged", float radius = 0)
    {
        var go = Make(name, x, z, tag, radius);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The Rigidbody goes on before CharControls because AddComponent on an active object wakes the
    /// script at once. With radius 1, a vehicle touches another radius-1 object when their centres
    /// are 2 apart or less.
    /// </summary>
    static CharControls Vehicle(string name, float x, float z)
    {
        var go = Make(name, x, z, radius: 1);
        go.AddComponent<Rigidbody>();
        return go.AddComponent<CharControls>();
    }

    /// <summary>
    /// The fields are set after AddComponent, so WCSdk's Awake has already run without them. Its
    /// Start, which requests the banner with bannerID, waits for the first frame. The one sequence
    /// holds one network, so its Count stays 0: (0 + 1) % 1 = 0.
    /// </summary>
    static void Sdk(GameObject go)
    {
        var sdk = go.AddComponent<WCSdk>();
        sdk.bannerID = "banner-ad-unit";
        sdk.interstitialID = "interstitial-ad-unit";
        sdk.moreFunURL = "market://search?q=pub:Developer";
        sdk.rateUsURL = "market://details?id=com.developer.game";
        sdk.adSequence = new[] { new AdSequence { adSequence = new[] { AdNetwork.AdMob }, failOver = AdNetwork.UnityAds } };
    }

    static void FuelDialog() => Make("UnityAds").AddComponent<UnityAdsControl>().UIControl = Hidden("FuelDialog");

    /// <summary>
    /// WCSdk's Awake marks this object kept, so Loading_Manager and the other scripts on it survive
    /// later scene loads.
    /// </summary>
    static void Splash()
    {
        Make("Splash").AddComponent<SplashScreen>();
        var kept = Make("WCSdk");
        Sdk(kept);
        kept.AddComponent<Loading_Manager>();
        kept.AddComponent<DontDestroyOnLoad>();
        kept.AddComponent<StayAwake>();
    }

    static void MainMenu()
    {
        var menu = Make("Menu").AddComponent<CanvasMenu>();
        menu.mainMenu = Make("MainMenuPanel");
        menu.levelSelect = Make("LevelSelect");
        menu.help = Make("Help");
        menu.exitDial = Make("ExitDialog");
        menu.pleaseWait = Make("PleaseWait");
        menu.crossPromoLevel = Make("CrossPromo").AddComponent<Animator>();
    }

    static void Loading() => Make("Loading").AddComponent<LoadingScene>().pleaseWait = Make("PleaseWait");

    /// <summary>
    /// The excavator digs at the pile ahead (z 10) and drops behind (z -10); the truck drives ahead
    /// from beside the trailer to the level's stop point, 10 further on for each level.
    /// </summary>
    static void GamePlay1()
    {
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.excavator = Vehicle("Excavator", 0, 0);
        var picker = manager.excavator.gameObject.AddComponent<SandPicker>();
        picker.diggedText = Make("FossilsText").AddComponent<Text>();
        picker.sandInExcavator = Hidden("BucketLoad");
        Make("SandPile", 0, 10, "sand", 1);
        manager.sandReceiver = Make("_sandReceiver", 0, -10, radius: 1).transform;
        for (int i = 1; i <= 3; i++)
            picker.sandInTrailer.Add(Hidden("TrailerLoad" + i).transform);
        // The truck starts 6 from the receiver at z -10, beyond the 2 that two radius-1 colliders
        // need in order to touch.
        manager.truck = Vehicle("Truck", 6, -10);
        // CharControls already woke and got OnEnable inside AddComponent, so disabling it here
        // sends OnDisable. GameManager.ActivateTruck enables it again.
        manager.truck.enabled = false;
        manager.truck.gameObject.AddComponent<SandTruck>();
        manager.truck.gameObject.AddComponent<TaskCheckTrigger>().unloadHere = Hidden("UnloadHere");
        manager.truck.gameObject.AddComponent<TruckUnloader>();
        // StopPoint i stands at x 6, z 10·i, with radius 2. StopPoint1 is at z 10 and tagged
        // sandInCircle, StopPoint2 is at z 20 and tagged sandUnloading, and the tags keep
        // alternating by odd and even i. The truck, with radius 1, touches one within 3.
        picker.stopPoints = Enumerable.Range(1, 5)
            .Select(i => Hidden("StopPoint" + i, 6, 10 * i, i % 2 == 1 ? "sandInCircle" : "sandUnloading", 2)).ToArray();
        manager.arrow = Make("Arrow").AddComponent<DirectionalArrow>();
        manager.levelCompletePanel = Hidden("LevelCompletePanel");
        Make("Wheels").AddComponent<WheelMover>().X = true;
        var water = Make("Water");
        water.AddComponent<Renderer>();
        water.AddComponent<MoveTextureUV>();
        FuelDialog();
    }

    static void Sample()
    {
        Sdk(Make("WCSdk"));
        var sample = Make("Sample").AddComponent<global::Sample>();
        sample.text = Make("Text").AddComponent<Text>();
        sample.txtRewarded = Make("Rewarded").AddComponent<Text>();
        FuelDialog();
    }
}

public static class Program
{
    /// <summary>
    /// The first argument names the starting scene. Input stops at the end of the stream or once
    /// Application.Quit sets Engine.quit.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Splash");
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
            Run(line);
    }

    /// <summary>Runs one line of a player's input: wait SECONDS, click OBJECT METHOD [NUMBER], key NAME or look.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so a blank line gives an empty array and FirstOrDefault gives
        // null.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Invariant culture makes 0.5 parse the same under any locale. For example, wait
                // 1.5 runs Math.Round(1.5 / 0.02) = 75 frames.
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The name must match a KeyCode member exactly, such as Escape or R. The key
                // counts as pressed for one frame only.
                Engine.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "click":
                // Find sees active objects only, so a hidden one such as FuelDialog is reported
                // missing until it is shown.
                var target = GameObject.Find(w[1]);
                if (target == null)
                    Console.WriteLine("No active object " + w[1]);
                else if (w.Length > 3)
                    target.SendMessage(w[2], float.Parse(w[3], CultureInfo.InvariantCulture));
                else
                    target.SendMessage(w[2]);
                break;
            case "look":
                // Lists active objects in creation order, adding the text of a Text and, to one
                // decimal, the position of a Rigidbody.
                foreach (var o in Engine.Objects)
                    Console.WriteLine(o.name + (o.GetComponent<Text>() is Text t ? " \"" + t.text + "\"" : "")
                        + (o.GetComponent<Rigidbody>() is Rigidbody b ? " at " + b.position : ""));
                break;
            default:
                Console.WriteLine("Commands: wait SECONDS, click OBJECT METHOD [NUMBER], key NAME, look");
                break;
        }
    }
}
