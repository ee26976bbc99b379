/*
 * A collectible sample. It rolls its point value on its first Update, after SampleScatter has set
 * its type, and shows its icon once discovered is true. When a collider tagged Drill enters its
 * trigger, it adds its points and a dirt or rock count to the ScratchManager, then destroys
 * itself.
 */
using UnityEngine;

public class Sample : MonoBehaviour {

    public bool discovered;
    public GameObject icon;

    public ScratchManager scratchManager;

    public enum SampleType
    {
        rock,
        dirt,
        dud
    }

    public SampleType type;

    public int points;

    public bool pointsSet;

    public Material dirtMat;
    public Material rockMat;
    // Use this for initialization
    void Start () {
        discovered = false;
        icon.SetActive(false);
        pointsSet = false;
        scratchManager = FindObjectOfType<ScratchManager>();
    }
	
	// Update is called once per frame
	void Update () {
		if(!pointsSet)
        {
            if(type == SampleType.rock)
            {
                // The integer form of Random.Range excludes the maximum, so rocks score 100 to 999
                // and dirt scores 100 to 499. Duds score 0 and use the dirt material.
                points = Random.Range(100, 1000);
                icon.GetComponent<MeshRenderer>().material = rockMat;
            }
            if(type == SampleType.dirt)
            {
                points = Random.Range(100, 500);
                icon.GetComponent<MeshRenderer>().material = dirtMat;
            }
            if(type == SampleType.dud)
            {
                points = 0;
                icon.GetComponent<MeshRenderer>().material = dirtMat;
            }
            pointsSet = true;
        }
        if(discovered)
        {
            icon.SetActive(true);
        }
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Drill")
        {
            if(type == SampleType.dirt)
            {
                scratchManager.dirtCollected++;
            }
            if (type == SampleType.rock)
            {
                scratchManager.rocksCollected++;
            }
            scratchManager.AddPoints(points);
            // Destroy takes effect at the end of the frame, so zeroing the points stops another
            // Drill contact in the same frame from adding them again.
            points = 0;

            Destroy(gameObject);
        }
    }
}
