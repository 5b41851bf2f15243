/*
 * On entering a sandUnloading trigger, cuts this rigidbody's speed to 90 percent. One second later
 * it sends LevelComplete to GameManager.
 */
using UnityEngine;
using System.Collections;

public class TruckUnloader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter (Collider other) {
		if(other.tag == "sandUnloading")
		{
            Debug.Log("Place sand here");
			// Applied once per entry, for example 10 becomes 9, and a Rigidbody must be attached.
			GetComponent<Rigidbody>().velocity*=0.9f;
            StartCoroutine(waitLevelComplete());
        }
	}

    IEnumerator waitLevelComplete()
    {
        yield return new WaitForSeconds(1);
        // DontRequireReceiver avoids an error if nothing handles the message.
        GameObject.Find("GameManager").SendMessage("LevelComplete",SendMessageOptions.DontRequireReceiver);
    }
}
