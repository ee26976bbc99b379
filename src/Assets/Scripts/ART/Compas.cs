/*
 * Turns this object about the vertical axis so it points toward the object tagged ObjectivePointA.
 */
using UnityEngine;

public class Compas : MonoBehaviour
{
    public Transform aim;
    public Transform target;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("ObjectivePointA").transform;
    }

    void Update()
    {
        if (target.gameObject.activeInHierarchy)
        {
            // The aim transform looks straight at the target, and only its yaw is copied, so the
            // compass stays level.
            aim.transform.LookAt(target);
            transform.rotation = Quaternion.Euler(0, aim.eulerAngles.y, 0);
        }
    }
}
