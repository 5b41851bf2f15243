using UnityEngine;

public class LevelSelection
{
    /// <summary>
    /// Starts the phone's loading indicator while a scene loads.
    /// </summary>
    public static void startDialog()
    {
        Handheld.StartActivityIndicator();
    }
}
