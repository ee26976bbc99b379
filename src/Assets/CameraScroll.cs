/*
 * Lets the player pan a camera by dragging, and otherwise keeps the camera easing toward a rover.
 * Starting a drag records the pointer and camera positions and turns following off. Each drag
 * event places the camera at its starting position plus the pointer's total screen movement,
 * scaled by rate and mapped onto the x-z plane. Ending the drag turns following back on, and
 * Update then glides the camera back over the target at its current height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CameraScroll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject camera;
    public Transform roverTarget;
    public Button[] buttons;

    public Vector3 lastPos;
    private Vector3 lastCamPos;
    public float newX;
    public float newZ;
    public float rate;

    private bool follow;


    void Start()
    {
        rate = 0.2f;
        follow = true;

        for (int i = 0; i < buttons.Length; i++)
        {
            // The for loop's i is one variable shared by all iterations, so each lambda needs its
            // own copy or every button would report the final value of i.
            int index = i;
            buttons[index].onClick.AddListener(() => TaskOnClick(index));
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        lastPos = eventData.position;
        lastCamPos = camera.transform.position;
        follow = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Offset is measured from the drag start, not the previous event, so errors don't
        // accumulate; dragging 100 pixels right gives (-100) × 0.2 = -20 on x, moving the camera
        // opposite to the finger.
        camera.transform.position = lastCamPos + (new Vector3((lastPos.x - eventData.position.x), 0, (lastPos.y - eventData.position.y))) * rate;
        follow = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        follow = true;
    }


    void TaskOnClick(int buttonIndex)
    {
        print("CLICK");
        StopAllCoroutines();
        StartCoroutine(Refresh());
    }

    void Update()
    {
        if (follow)
        {
            Vector3 target = new Vector3(roverTarget.position.x, camera.transform.position.y, roverTarget.position.z);
            // The lerp factor deltaTime × 5 closes about 8% of the remaining gap per frame at 60
            // fps, so the camera eases in instead of snapping.
            camera.transform.position = Vector3.Lerp(camera.transform.position, target, Time.deltaTime * 5);

            target = new Vector3(roverTarget.position.x, camera.transform.position.y, roverTarget.position.z);
        }

    }

    public IEnumerator Refresh()
    {
        yield return null;
    }
}
