/*
 * On the first touch with an object tagged sandInCircle, waits two seconds and then sends
 * LevelComplete to GameManager; flag blocks repeats.
 */
using UnityEngine;
using System.Collections;

public class SandTruck : MonoBehaviour {


	public bool flag=true;
	void OnTriggerEnter(Collider other)
	{
 		Debug.Log("sand collided with : "+other.name);
		if(flag)
		{
			if(other.gameObject.tag=="sandInCircle")
			{
				StartCoroutine(wait());
				Debug.Log("Sending lvl complete");
				flag=false;
			}
		}
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(2f);
		GameObject.Find("GameManager").SendMessage("LevelComplete");
	}


}
