/*
 * Keeps the first instance across scene loads and destroys copies; every instance sets the screen
 * never to sleep.
 */
using UnityEngine;

public class StayAwake : MonoBehaviour
{

    static bool created = false;

    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


}
