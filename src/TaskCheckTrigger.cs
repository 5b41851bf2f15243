/*
 * Shows the unloadHere marker while a sandInCircle object stays inside the trigger and hides it on
 * exit. Each physics step inside re-shows the marker and starts another three-second hide.
 */
using UnityEngine;
using System.Collections;

public class TaskCheckTrigger : MonoBehaviour {


	public GameObject unloadHere;
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag=="sandInCircle")
		{
				Debug.Log("i am in D in");
				unloadHere.SetActive(true);
				StartCoroutine(wait());
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag=="sandInCircle")
		{
			Debug.Log("i am in D Out");
			unloadHere.SetActive(false);
		}
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(3);
		unloadHere.SetActive(false);
	}
}
