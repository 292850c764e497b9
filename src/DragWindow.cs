/*
 * Lets the user drag a UI window: an EventTrigger on this object forwards each Drag event to
 * OnDrag, which moves Window by the pointer's movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragWindow : MonoBehaviour
{
    public GameObject Window;

    private EventTrigger _trigger;
    private void Start()
    {
        // An EventTrigger component must already be on this object, since the Drag entry is added
        // to its triggers list.
        _trigger = GetComponent<EventTrigger>();

        EventTrigger.TriggerEvent mEvent = new EventTrigger.TriggerEvent();
        mEvent.AddListener(OnDrag);
        EventTrigger.Entry mEntry = new EventTrigger.Entry
        {
            callback = mEvent,
            eventID = EventTriggerType.Drag
            
        };
        _trigger.triggers.Add(mEntry); 
    }

    private void OnDrag(BaseEventData dat)
    {
        PointerEventData _pDat = (PointerEventData) dat;
        // delta is the pointer movement since the previous drag event, so each event moves Window
        // by just that step.
        Window.transform.Translate(_pDat.delta);
    }

   
}
