/*
 * On touch, runs the base event and then switches four inspector-set groups, skipping null
 * entries: objects to activate, objects to deactivate, BaseEvent components to enable and
 * components to disable. Start calls the base class's Init.
 */
using UnityEngine;

public class MultiEvents : BaseEvent {
    [SerializeField]
    GameObject[] activeObjs;

    [SerializeField]
    GameObject[] disableObjs;

    [SerializeField]
    BaseEvent[] activeEvnts;

    [SerializeField]
    BaseEvent[] disableEvents;

    void Start()
    {
        Init();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();

        activeObjs = null;
        disableObjs = null;
        activeEvnts = null;
        disableEvents = null;
    }

    public override void TouchEvent()
    {
        base.TouchEvent();

        // Activation runs before deactivation, so an object listed in both arrays ends inactive;
        // likewise a component listed in both event arrays ends disabled.
        if (activeObjs != null && activeObjs.Length > 0)
        {
            for(int i = 0; i < activeObjs.Length; i++)
            {
                if (activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (disableObjs != null && disableObjs.Length > 0)
        {
            for (int i = 0; i < disableObjs.Length; i++)
            {
                if (disableObjs[i] != null)
                {
                    disableObjs[i].SetActive(false);
                }
            }
        }

        if (activeEvnts != null && activeEvnts.Length > 0)
        {
            for (int i = 0; i < activeEvnts.Length; i++)
            {
                if (activeEvnts[i] != null)
                {
                    activeEvnts[i].enabled = true;
                }
            }
        }

        if (disableEvents != null && disableEvents.Length > 0)
        {
            for (int i = 0; i < disableEvents.Length; i++)
            {
                if (disableEvents[i] != null)
                {
                    disableEvents[i].enabled = false;
                }
            }
        }
    }
}
