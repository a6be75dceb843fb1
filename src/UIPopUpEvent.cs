/*
 * Touch event that calls Init and tags its object EventObj at Start, and only logs when touched.
 */
using DigitalRubyShared;
using UnityEngine;

public class UIPopUpEvent : BaseEvent
{
    [SerializeField]
    private string messageId;

    private void Start()
    {
        Init();

        gameObject.tag = "EventObj";
    }

    public override void TouchEvent()
    {
        Debug.Log("Touch_PopUPEvent");
        
    }
}
