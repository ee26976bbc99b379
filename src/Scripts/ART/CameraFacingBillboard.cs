/*
 * Turns this object each frame to face the same way as the camera, keeping its text readable, and
 * writes the scratch manager's remaining distance into the text.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0618

public class CameraFacingBillboard : MonoBehaviour
{

    public Camera myCamera;
    public TextMesh myText;
    public ScratchManager scratchManager;


    void Start()
    {
        scratchManager = FindObjectOfType<ScratchManager>();
    }

    void Update()
    {
        // Faces along the camera's direction rather than toward its position, so all such labels
        // stay parallel to the screen.
        transform.LookAt(transform.position + myCamera.transform.rotation * Vector3.forward, myCamera.transform.rotation * Vector3.up);
        myText.text = "Distance: " + scratchManager.distanceRemaining;
    }
}
