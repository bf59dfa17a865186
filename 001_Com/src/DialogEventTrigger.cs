/*
 * A GameEventTrigger fixed to the "DialogEvent" event name, which copies its dialogInfoName into
 * the DialogEvent object during initialization.
 */
using UnityEngine;

public class DialogEventTrigger : GameEventTrigger
{
    void Awake()
    {
        eventName = "DialogEvent";
    }

    public string dialogInfoName;

    protected override void OnGameEventInitialization(GameEventObject eventObject)
    {
        // The event object is cast to DialogEvent, so the object created for this event name must
        // be of that type.
        base.OnGameEventInitialization(eventObject);

        ((DialogEvent)eventObject).dialogInfoName = dialogInfoName;
    }
}
