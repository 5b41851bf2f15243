/*
 * Calls LevelSelection.startDialog, then loads the MainMenu scene two seconds later.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        LevelSelection.startDialog ();
        Invoke("lateStart", 2);
    }

    void lateStart()
    {
        Application.LoadLevel("MainMenu");
    }
}
