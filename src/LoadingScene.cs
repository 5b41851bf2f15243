/*
 * Restores normal time and calls LevelSelection.startDialog. It then shows the wait panel and,
 * after 0.1 seconds, loads the GamePlay1 scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{

    public GameObject pleaseWait;
    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        LevelSelection.startDialog();
        StartCoroutine(lateShow());
    }


    IEnumerator lateShow()
    {
        pleaseWait.SetActive(true);
        // The wait lets the panel render before the scene load starts.
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("GamePlay1");
    }
}
