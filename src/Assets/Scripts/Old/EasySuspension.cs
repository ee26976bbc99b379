using UnityEngine;
 
/// <summary>
/// Also runs in edit mode, so spring values follow inspector changes without entering play.
/// </summary>
[ExecuteInEditMode]
public class EasySuspension : MonoBehaviour
 {
     
     [Range(0f,20f)]
     public float naturalFrequency = 10f;
     [Range (0f, 3f)]
     public float dampingRatio = 0.8f;
     [Range (-1f, 1f)]
     public float forceShift = 0.03f;
 
     public bool setSuspensionDistance = true;
     
     void Update()
     {
         foreach (WheelCollider wc in GetComponentsInChildren<WheelCollider>())
         {
             JointSpring spring = wc.suspensionSpring;
 
             // from https://en.wikibooks.org/wiki/Multicopter_Design_and_Control_Practice/Gimbals
             // k: spring stiffness, m: mass, w: spring natural frequency
             // k = m * w^2
             spring.spring = Mathf.Pow(Mathf.Sqrt(wc.sprungMass) * naturalFrequency, 2);
             // c = 2ζ√(k·m). A dampingRatio of 1 gives critical damping, below 1 it oscillates.
             spring.damper = 2f * dampingRatio * Mathf.Sqrt(spring.spring * wc.sprungMass);
             wc.suspensionSpring = spring;
             
             Vector3 wheelRelativeBody = transform.InverseTransformPoint(wc.transform.position);
             float distance = GetComponent<Rigidbody>().centerOfMass.y - wheelRelativeBody.y + wc.radius;
 
             // forceShift moves the force point up or down from the centre-of-mass height.
             wc.forceAppPointDistance = distance - forceShift;
             
             // Distance = sprungMass * gravity / (targetPosition * spring)
             // solving for the magic number that is targetPosition:
             //     targetPosition = sprungMass * gravity / (distance * spring)
             if(spring.targetPosition > 0f && setSuspensionDistance)
             {
                 wc.suspensionDistance = wc.sprungMass * Physics.gravity.magnitude / (spring.targetPosition * spring.spring);
             }
         }
     }
 }
