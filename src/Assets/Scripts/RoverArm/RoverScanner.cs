using UnityEngine;
using UnityEngine.AI;

public class RoverScanner : MonoBehaviour {

    public GameObject Head;

    public GameObject Head_Aim;

    public RoverWaypoints roverWaypoints;

	// Use this for initialization
	void Start ()
    {
 

        // Looked up once at start. It is null if the scene has no RoverWaypoints.
        roverWaypoints = FindObjectOfType<RoverWaypoints>();
        
	}
	
	// Update is called once per frame
	void Update ()
    {
    
    }
}
