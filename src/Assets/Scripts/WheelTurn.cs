/*
 * On start, finds the parent's WheelCollider and records this object's offset from its center.
 */
using UnityEngine;

public class WheelTurn : MonoBehaviour
{
    public WheelCollider wheelC;
    Vector3 offsetPos;

    // Use this for initialization
    private void Start()
    {
        wheelC = transform.parent.gameObject.GetComponent<WheelCollider>();    
        // TransformPoint converts the collider's local center into world space before the
        // subtraction.
        offsetPos = wheelC.transform.TransformPoint(wheelC.center) - transform.position;
    }
}
