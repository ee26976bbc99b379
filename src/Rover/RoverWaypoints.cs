/*
 * Holds waypoint objects and a NavMeshAgent taken from this object. Start turns off autoBraking
 * and calls GotoNextPoint, which RoverArm also calls after each arm cycle. It then starts
 * UpdatePath, which yields once and ends. GotoNextPoint and Update have empty bodies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class RoverWaypoints : MonoBehaviour {

    public GameObject[] waypoints;

    NavMeshAgent agent;

    public int destPoint = 0;

    public GameObject Rover;

    public float distAwayFromRover;
    public float distAwayFromTarget;

    public Material waypointMat;

   
    // Use this for initialization
    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.autoBraking = false;
        GotoNextPoint();
        StartCoroutine(UpdatePath());

        return;


    }

    public void GotoNextPoint()
    {
    }
    void Update()
    {

    }

    IEnumerator UpdatePath()
    {
            yield return null;
        
    }
}
