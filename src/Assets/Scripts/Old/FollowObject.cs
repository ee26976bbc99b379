/*
 * Tracks the followed object's x and z while keeping this object's starting height, and copies
 * only its yaw when rot is set.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {

	// Use this for initialization
    public Transform followObj;
	public float origY;
	public float yRot;
	public bool rot=false;

	void Start () {
		origY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
     	if (followObj!=null)
     		transform.position = new Vector3(followObj.position.x, origY, followObj.position.z);

		if(rot && followObj!=null)
		{
			yRot = followObj.eulerAngles.y;
			transform.rotation = Quaternion.Euler(0.0f, yRot, 0.0f);
		}
	}
}
