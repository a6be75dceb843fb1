/*
 * A countdown. Start runs as a coroutine that waits timeCheckTime seconds and then applies the
 * failed lists, activating failedActiveObjs and deactivating failedDisableObjs. Disabling the
 * component or its object stops the countdown and applies the success lists instead. Null entries
 * in every list are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetTimeChecker : MonoBehaviour {

    [SerializeField]
    float timeCheckTime;

    [SerializeField]
    GameObject[] successActiveObjs;
    [SerializeField]
    GameObject[] successDisableObjs;

    [SerializeField]
    GameObject[] failedActiveObjs;
    [SerializeField]
    GameObject[] failedDisableObjs;

    // Use this for initialization
    IEnumerator Start () {
        float Endtime = Time.time + timeCheckTime;

        while (gameObject.activeSelf)
        {
            // With timeCheckTime 5 started at Time.time 10, this breaks on the first frame after
            // 15. Time.time is scaled time, so it does not advance while timeScale is 0.
            if(Endtime < Time.time)
            {
                break;
            }
            yield return null;
        }

        if (failedActiveObjs != null && failedActiveObjs.Length > 0)
        {
            for (int i = 0; i < failedActiveObjs.Length; i++)
            {
                if (failedActiveObjs[i] != null)
                {
                    failedActiveObjs[i].SetActive(true);
                }
            }
        }

        if (failedDisableObjs != null && failedDisableObjs.Length > 0)
        {
            for (int i = 0; i < failedDisableObjs.Length; i++)
            {
                if (failedDisableObjs[i] != null)
                {
                    failedDisableObjs[i].SetActive(false);
                }
            }
        }
    }

    void OnDestroy()
    {
        // Stops the countdown so it cannot run against a destroyed object.
        StopAllCoroutines();
        successActiveObjs = null;
        successDisableObjs = null;
        failedActiveObjs = null;
        failedDisableObjs = null;
    }

    private void OnDisable()
    {
        // Deactivating the object already stops coroutines, but disabling only the component does
        // not, so this keeps the failure path from firing later.
        StopAllCoroutines();

        if (successActiveObjs != null && successActiveObjs.Length > 0)
        {
            for (int i = 0; i < successActiveObjs.Length; i++)
            {
                if (successActiveObjs[i] != null)
                {
                    successActiveObjs[i].SetActive(true);
                }
            }
        }

        if (successDisableObjs != null && successDisableObjs.Length > 0)
        {
            for (int i = 0; i < successDisableObjs.Length; i++)
            {
                if (successDisableObjs[i] != null)
                {
                    successDisableObjs[i].SetActive(false);
                }
            }
        }
    }
}
