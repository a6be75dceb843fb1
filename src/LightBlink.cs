/*
 * Blinks the listed lights off and on loopCount times, intervalTime apart, when started; then it
 * switches activeObjs on and disableObjs off, skipping null entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightBlink : MonoBehaviour
{
    [SerializeField] private List<GameObject> lights;
    [SerializeField] private List<GameObject> activeObjs;
    [SerializeField] private List<GameObject> disableObjs;
    [SerializeField] private float intervalTime = 1f;
    [SerializeField] private int loopCount = 1;

    private IEnumerator Start()
    {
        // No lights listed: nothing blinks and no objects are switched.
        if (lights == null || lights.Count <= 0)
        {
            yield break;
        }
        
        int blinkCount = 0;
        // Example with intervalTime 1 and loopCount 2: off at 0 s, on at 1 s, off at 2 s, on at 3
        // s, then the objects switch. The count is tested after the increment, so a loopCount of 0
        // or less still gives one blink, and no wait follows the last.
        while (true)
        {
            LightVisibleCtrl(false);
            
            yield return YieldInstructionCache.WaitForSeconds(intervalTime);
            LightVisibleCtrl(true);
            blinkCount++;
            
            if (blinkCount >= loopCount)
            {
                break;
            }

            yield return YieldInstructionCache.WaitForSeconds(intervalTime);
        }

        // Activation comes first, so an object in both lists ends up inactive.
        if (activeObjs != null &&  activeObjs.Count > 0)
        {
            for (int i = 0; i < activeObjs.Count; ++i)
            {
                if (activeObjs [i] != null)
                {
                    activeObjs[i].SetActive (true);
                }
            }
        }

        if (disableObjs != null && disableObjs.Count > 0)
        {
            for (int i = 0; i < disableObjs.Count; ++i)
            {
                if (disableObjs[i] != null)
                {
                    disableObjs[i].SetActive (false);
                }
            }
        }

        
    }

    private void LightVisibleCtrl(bool b)
    {
        for (int i = 0; i < lights.Count; ++i)
        {
            if (lights[i] != null)
            {
                lights[i].SetActive(b);
            }
   
        }
    }
}
