/*
 * Lazily created singleton holding two UnityEvents that each pass an int and a bool. Both are
 * built in the private constructor, so they exist once Instance() has returned.
 */
using UnityEngine.Events;

public class EventController  {

    private static EventController sharedInstance = null;


    private EventController()
    {
        enableBaseStepColliderEvent = new FloatEvent();
        enableStepColliderEvent = new FloatEvent();
    }

    public static EventController Instance()
    {
        if (sharedInstance == null)
        {
            sharedInstance = new EventController();
        }
        return sharedInstance;
    }

    public FloatEvent enableBaseStepColliderEvent;

    [System.Serializable]
    public class FloatEvent : UnityEvent<int, bool>
    {
    }

    public FloatEvent enableStepColliderEvent;

}
