/*
 * Moves an arm target along a path of two segments and runs one out-and-back arm cycle. Each
 * frame, amount from 0 to 1 is mapped onto start to mid for the range 0 to 0.5, and onto mid to
 * end for 0.5 to 1. Setting goToTarget starts the outward sweep. At the end of that sweep the arm
 * waits 2 seconds and sets goToStart. The return sweep then asks roverWaypoints for the next point
 * and sets the rover state to moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoverArm : MonoBehaviour
{
    public GameObject armTarget;
    public GameObject armStart;
    public GameObject armMid;
    public GameObject armEnd;
    public bool goToTarget;
    public bool goToStart;
    [Range(0.0f, 1.0f)]
    public float amount;
    public RearWheelDrive roverCtl;
    public RoverWaypoints roverWaypoints;

    // Use this for initialization
    void Start()
    {
        roverCtl = FindObjectOfType<RearWheelDrive>();
        roverWaypoints = FindObjectOfType<RoverWaypoints>();
        amount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: an amount of 0.75 gives Lerp(mid, end, 0.5), which is halfway along the second
        // segment.
        if(amount < 0.5f) {
            armTarget.transform.position = Vector3.Lerp(armStart.transform.position, armMid.transform.position, amount * 2);
        }
        else {
            armTarget.transform.position = Vector3.Lerp(armMid.transform.position, armEnd.transform.position, (amount - 0.5f) * 2);
        }

        if(goToTarget) {
            goToTarget = false;
            StopAllCoroutines();
            // The flags fire once: they are cleared straight away, and StopAllCoroutines keeps
            // only one sweep running at a time. With a time of 10, a full sweep takes about 10
            // seconds.
            StartCoroutine(moveToTarget(10));
        }
        if (goToStart) {
            goToStart = false;
            StopAllCoroutines();
            StartCoroutine(moveToStart(10));
        }
    }

    IEnumerator moveToTarget(float time)
    {
        for (float i = amount; i < 1.0f; i += Time.deltaTime/time)
        {
            amount = i;
            yield return null;
        }
        yield return new WaitForSeconds(2);
        goToStart = true;
    }

    IEnumerator moveToStart(float time)
    {
        for (float i = amount; i > 0.0f; i -= Time.deltaTime / time)
        {
            amount = i;
            yield return null;
        }
        roverWaypoints.GotoNextPoint();
        roverCtl.myState = RearWheelDrive.RoverState.moving;
    }
}
