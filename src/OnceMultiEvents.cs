/*
 * On touch, runs the base event and moves this object to layer 0. It then switches four groups,
 * skipping nulls: objects to activate, objects to deactivate, BaseEvent components to enable and
 * components to disable. Start calls the base class's Init.
 */
using UnityEngine;

public class OnceMultiEvents : BaseEvent
{
    [SerializeField]
    GameObject[] activeObjs;

    [SerializeField]
    GameObject[] disableObjs;

    [SerializeField]
    BaseEvent[] activeEvents;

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
        activeEvents = null;
        disableEvents = null;
    }

    public override void TouchEvent()
    {
        base.TouchEvent();

        // Layer 0 is Unity's Default layer; the change comes before any group is switched and is
        // not undone in this class.
        gameObject.layer = 0;

        // Activation precedes deactivation, so an entry listed in both arrays ends switched off;
        // the same holds for the two event arrays.
        if (activeObjs != null && activeObjs.Length > 0)
        {
            for (int i = 0; i < activeObjs.Length; i++)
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

        if (activeEvents != null && activeEvents.Length > 0)
        {
            for (int i = 0; i < activeEvents.Length; i++)
            {
                if (activeEvents[i] != null)
                {
                    activeEvents[i].enabled = true;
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
