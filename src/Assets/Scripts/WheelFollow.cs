/*
 * Keeps this object at a fixed world-space offset from the wheel, captured once at start.
 */
using UnityEngine;

public class WheelFollow : MonoBehaviour
{
    public GameObject wheelObj;
    public Vector3 offset;

    void Start()
    {
        offset = transform.position - wheelObj.transform.position;
    }

    void Update()
    {
        transform.position = wheelObj.transform.position + offset;
    }
}
