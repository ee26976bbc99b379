/*
 * Drives the rover body by state on each FixedUpdate: stopping holds it still, moving sets a
 * constant velocity along its facing while yawing it, and rotating turns it in place by a set
 * number of degrees. The end of a rotation is reported to the scene's ScratchManager, which must
 * exist by then.
 */
using UnityEngine;

public class RearWheelDrive : MonoBehaviour
{
    public enum RoverState { stopping, moving, rotating }

    public Rigidbody rb;
    public RoverState myState;
    public float mySpeed;
    public float maxSpeed = 5.0f;
    public float turnSpeed = 30.0f;
    public float directionValue = 1.0f;
    public float angle;
    public float rotateTarget;
    public float rotationPhase;

    ScratchManager scratchManager;
    Vector3 lastPos;

    void Awake()
    {
        if (rb == null)
            rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        scratchManager = FindObjectOfType<ScratchManager>();
        lastPos = transform.position;
    }

    void FixedUpdate()
    {
        //the speed the body really made
        mySpeed = Vector3.Distance(transform.position, lastPos) / Time.deltaTime;
        lastPos = transform.position;

        switch (myState)
        {
            case RoverState.stopping:
                rb.velocity = Vector3.zero;
                break;
            case RoverState.moving:
                // angle is a yaw rate in degrees per second; velocity is set outright on each
                // step, so a negative directionValue drives backwards.
                transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + angle * Time.deltaTime, 0);
                rb.velocity = transform.forward * maxSpeed * directionValue;
                break;
            case RoverState.rotating:
                rb.velocity = Vector3.zero;
                // Each step is clamped to the turn that remains: turnSpeed 30 at deltaTime 0.02
                // gives 0.6° a step, so a rotateTarget of 90 takes 150 steps with no overshoot.
                float step = Mathf.Min(turnSpeed * Time.deltaTime, Mathf.Abs(rotateTarget));
                if (rotateTarget < 0) { step = -step; }
                // rotationPhase sums the signed degrees turned and is not reset here.
                rotationPhase += step;
                transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + step, 0);
                rotateTarget -= step;
                if (Mathf.Abs(rotateTarget) < 0.001f)
                {
                    rotateTarget = 0.0f;
                    myState = RoverState.stopping;
                    scratchManager.finishedCommand = true;
                    scratchManager.initScratchCommand = false;
                }
                break;
        }
    }
}
