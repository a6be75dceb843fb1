/*
 * Plays a timeline once when the scene starts, and after waiting the length of its asset, switches
 * listed objects, colliders and animators on or off. Start runs as a coroutine: it reads the asset
 * duration, starts the director, waits that many seconds, and then works through the lists in a
 * fixed order. That order is: activate objects, enable colliders, disable colliders, enable
 * animators, deactivate objects. Null arrays and null entries are skipped throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineEndEventNoneAlpha : MonoBehaviour {

    [SerializeField]
    private PlayableDirector playableDirector;
    [SerializeField]
    private GameObject[] activeObjs;
    [SerializeField]
    private GameObject[] disableObjs;
    [SerializeField]
    private BaseEvent[] activeEvents;
    [SerializeField]
    private BaseEvent[] disableEvents;
    [SerializeField]
    private Collider[] activeColliders;
    [SerializeField]
    private Collider[] disableColliders;

    [SerializeField]
    private Animator[] activeAnimators;

    private float playableTime;

    // Use this for initialization
    private IEnumerator Start ()
    {
        // The duration is a double in seconds, so it is cast to float for the wait. A 12.5 s asset
        // gives a 12.5 s wait.
        playableTime = (float)playableDirector.playableAsset.duration;

        playableDirector.Play();

        yield return YieldInstructionCache.WaitForSeconds(playableTime);

        if (activeObjs != null && activeObjs.Length > 0)
            for (int i = 0; i < activeObjs.Length; i++)
                if (activeObjs[i] != null)
                    activeObjs[i].SetActive(true);

        if (activeColliders != null && activeColliders.Length > 0)
            for (int i = 0; i < activeColliders.Length; i++)
                if (activeColliders[i] != null)
                    activeColliders[i].enabled = true;

        if(disableColliders != null && disableColliders.Length > 0)
            for (int i = 0; i < disableColliders.Length; i++)
                if (disableColliders[i] != null)
                    disableColliders[i].enabled = false;

        // Each animator is enabled first, because its parameters are only set after that.
        if (activeAnimators != null && activeAnimators.Length > 0)
            for (int i = 0; i < activeAnimators.Length; i++)
                if (activeAnimators[i] != null)
                {
                    activeAnimators[i].enabled = true;
                    // The trigger is set only when the animator declares a parameter named exactly
                    // "Action". The break stops the search after the first match.
                    if (activeAnimators[i].parameters.Length > 0)
                        for (int j = 0; j < activeAnimators[i].parameters.Length; j++)
                            if (activeAnimators[i].parameters[j].name.Equals("Action"))
                            {
                                activeAnimators[i].SetTrigger("Action");
                                break;
                            }
                }

        // Deactivation runs last, so an object that appears in both activeObjs and disableObjs
        // ends up inactive.
        if (disableObjs != null && disableObjs.Length > 0)
            for (int i = 0; i < disableObjs.Length; i++)
            {
                if (disableObjs[i] != null)
                    disableObjs[i].SetActive(false);
            }
    }

}
