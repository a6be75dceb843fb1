/*
 * Waits delay seconds after SetActiveDisableFunction is called, then activates every non-null
 * entry of activeObjs and deactivates every non-null entry of disableObjs. An object listed in
 * both ends inactive, because deactivation runs second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetActiveDisableObjs : MonoBehaviour {

    [SerializeField]
    GameObject[] activeObjs;
    [SerializeField]
    GameObject[] disableObjs;

    [SerializeField]
    float delay = 0.5f;

    public void SetActiveDisableFunction()
    {
        // Each call starts its own coroutine, so two calls within delay seconds apply the changes
        // twice. The wait is lost if this object is deactivated before it ends.
        StartCoroutine(DelayWithFunction());
    }

    IEnumerator DelayWithFunction()
    {
        yield return new WaitForSeconds(delay);
        if (activeObjs.Length > 0)
        {
            for (int i = 0; i < activeObjs.Length; i++)
            {
                if (activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (disableObjs.Length > 0)
        {
            for (int i = 0; i < disableObjs.Length; i++)
            {
                if (disableObjs[i] != null)
                {
                    disableObjs[i].SetActive(false);
                }
            }
        }
    }

    void OnDestroy()
    {
        activeObjs = null;
        disableObjs = null;
    }
}
