using UnityEngine;
using System.Collections;

/// <summary>
/// Loads a scene by build index after a delay, showing an ad first when asked.
/// </summary>
public class Loading_Manager : MonoBehaviour
{
    public static Loading_Manager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Load_Level(int buildIndex, float delay, bool showAd)
    {
        if (showAd && WCSdk.Instance)
        {
            WCSdk.Instance.ShowSequence(0);
        }
        StartCoroutine(load(buildIndex, delay));
    }

    IEnumerator load(int buildIndex, float delay)
    {
        yield return new WaitForSeconds(delay);
        Application.LoadLevel(buildIndex);
    }
}
