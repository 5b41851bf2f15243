/*
 * Keeps the first object with this script across scene loads; later copies destroy themselves,
 * since the static flag stays set.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{

    private static bool created = false;

    void Awake()
    {
        Debug.Log("Dont destroy : " + gameObject.name);
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
