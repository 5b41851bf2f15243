/*
 * Turns this object each frame to face target, when one is set.
 */
using UnityEngine;

public class DirectionalArrow : MonoBehaviour {

	public Transform target;

	void Update () {
		if (target) {
			transform.LookAt (target.transform);
		}
	}
}
