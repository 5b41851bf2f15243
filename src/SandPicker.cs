/*
 * Handles the excavator's loads. Touching an object tagged sand while empty fills the bucket;
 * entering _sandReceiver while full drops one load into the trailer. After the level's required
 * number of drops, it activates the truck and that level's stop point.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SandPicker : MonoBehaviour {

	private int itemsPicked=1;
	public Text diggedText;

    public GameObject[] stopPoints;
    private int[] pickingList={1,2,2,3,3}; 
	public static int pickingCount=1;

	public List<Transform> sandInTrailer = new List<Transform>();
	public GameObject sandInExcavator;

	private int placedCount=0;

	private bool flagIsPicked=false;

	GameManager gameManager;
	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Levels 1 to 5 map to 1, 2, 2, 3 and 3 loads; any other level is out of range and throws.
        pickingCount = pickingList[Preferences.Instance.Level-1];
        UpdateDiggedText();
    }
	void UpdateDiggedText()
	{
        if (diggedText)
        {
			diggedText.text = "Fossils Collected "+placedCount+"/"+pickingCount;
        }
	}
	// Update is called once per frame
	void Update () {
        
    }

	void OnTriggerEnter(Collider other)
	{
		Debug.Log(other.gameObject.name);
		if (other.gameObject.name == "_sandReceiver" && flagIsPicked)
		{
			flagIsPicked=false;
			// Capped at the trailer piece count, so extra drops show no more pieces.
			if(placedCount<sandInTrailer.Count)
			{
				placedCount++;
			}
			UpdateDiggedText();
			for (int i =0;i<placedCount;i++)
			{
				sandInTrailer[i].gameObject.SetActive(true);
			}
			sandInExcavator.gameObject.SetActive(false);


			// itemsPicked starts at 1, so the truck activates on the pickingCount-th drop: with 2
			// needed, drop one raises it to 2 and drop two activates.
			if(itemsPicked<pickingCount)
                itemsPicked++;
            else
            {
				gameManager.ActivateTruck();
                stopPoints[Preferences.Instance.Level-1].SetActive(true);
			}
			
            

        }

        if (other.gameObject.tag == "sand" && !flagIsPicked)
        {

            sandInExcavator.gameObject.SetActive(true);
            flagIsPicked = true;
            GameManager.Instance.HasPickedUpSand();
        }
	}
}
