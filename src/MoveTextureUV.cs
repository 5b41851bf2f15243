using UnityEngine;

public class MoveTextureUV : MonoBehaviour {

	Renderer rend;
	public float x = 0.5f;
	public float y;
	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Offset grows with total time: with x = 0.5 it is 5 after 10 s. Reading rend.material
		// gives this renderer its own material copy.
		float offsetx = Time.time * x;
		float offsety = Time.time * y;
		rend.material.mainTextureOffset = new Vector2 (offsetx, offsety);
	}
}
