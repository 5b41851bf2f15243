using UnityEngine;

public class WheelMover : MonoBehaviour {

	[Header("Select any of rotation axis")]
	public bool X;
	public bool Y;
	public bool Z;
	public float turnSpeed=10;
	public float direction=1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	// Rotates per frame with no deltaTime, so speed depends on frame rate: 10 per frame is 600
	// degrees/s at 60 fps. Several axes may be ticked at once.
	if(X)
	transform.Rotate(turnSpeed*direction,0,0);
	if(Y)
	transform.Rotate(0,turnSpeed*direction,0);
	if(Z)
	transform.Rotate(0,0,turnSpeed*direction);

			
	}
}
