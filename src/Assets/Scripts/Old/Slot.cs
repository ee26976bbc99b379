using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Slot : MonoBehaviour, IDropHandler
{
    //the program list is workable, the palettes are not
    public bool workable;
    public DragHandler[] slots;

    ScratchManager scratchManager;

    void Start()
    {
        scratchManager = FindObjectOfType<ScratchManager>();
    }

    void Update()
    {
        //the commands don't shift while they execute
        if (scratchManager && scratchManager.executing) return;

        List<DragHandler> list = new List<DragHandler>();
        for (int i = 0; i < transform.childCount; i++)
        {
            DragHandler handler = transform.GetChild(i).GetComponent<DragHandler>();
            if (handler) list.Add(handler);
        }
        slots = list.ToArray();
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (!workable || DragHandler.itemBeingDragged == null) return;

        DragHandler item = DragHandler.itemBeingDragged.GetComponent<DragHandler>();
        item.transform.SetParent(transform);

        //before the closest command when the marquee is above it, after it when below
        DragHandler closest = item.closestHandler;
        if (closest && closest.transform.parent == transform)
        {
            int index = closest.transform.GetSiblingIndex();
            if (item.marquee.transform.position.y < closest.transform.position.y) index++;
            item.transform.SetSiblingIndex(index);
        }
    }
}
