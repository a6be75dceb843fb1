/*
 * Shrinks a CharacterController's height when an object tagged Hero or hero enters this trigger
 * and restores it when it leaves, each direction turned on by its own flag. Entry records the
 * current height in originHeight and lerps to 0.4 over 0.3 seconds; exit lerps back to
 * originHeight over 0.5 seconds and then switches this object off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroTriggerWithHeightCtrl : MonoBehaviour
{
    [SerializeField] private bool bIsTriggerEnter = false;
    [SerializeField] private bool bIsTriggerExit = false;

    [SerializeField] private CharacterController target;
    [SerializeField] private float originHeight;

    private void OnTriggerEnter(Collider col)
    {
        if (!bIsTriggerEnter)
        {
            return;
        }

        // Tag comparison is case-sensitive, so both spellings are tested.
        if (col.tag.Equals("Hero") || col.tag.Equals("hero"))
        {
            StartCoroutine (TargetCtrlScale());
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (!bIsTriggerExit)
        {
            return;
        }

        if (col.tag.Equals("Hero") || col.tag.Equals("hero"))
        {
            StartCoroutine (TargetCtrlScaleReverse());
        }
    }

    private IEnumerator TargetCtrlScale()
    {
        Debug.LogError("### TargetCtrlScale ###");
        
        originHeight = target.height;

        float targetHeight = 0.4f;
        // Worked example: from height 2.0, minusHeight is 1.6; with 0.15 seconds left clampVal is
        // 0.5 and the height is 2.0 − 0.8 = 1.2.
        float minusHeight = originHeight - targetHeight;
        float EndTime = Time.time + 0.3f;
        float clampVal = 0;

        while (true)
        {
            clampVal = 1 - Mathf.Clamp ((EndTime - Time.time) /0.3f, 0, 1);
            target.height = originHeight - (clampVal * minusHeight);

            if (EndTime < Time.time)
            {
                break;
            }
            yield return null;
        }

        // Sets the end height exactly, since the last frame can land short of it.
        target.height = targetHeight;
        
        // Turning off this object after one use also stops any later trigger calls from it; a
        // component that also grows the hero back on exit stays on until then.
        if (!bIsTriggerExit)
        {
            gameObject.SetActive (false);
        }
    }

    private IEnumerator TargetCtrlScaleReverse()
    {
        float startHeight = target.height;
        // With exit on and entry off, originHeight keeps its Inspector value, so that is the
        // height restored.
        float addHeight = originHeight - startHeight;
        float EndTime = Time.time + 0.5f;
        float clampVal = 0;

        while (true)
        {
            clampVal =1 -  Mathf.Clamp ((EndTime - Time.time) /0.5f, 0, 1);
            target.height = startHeight + clampVal * addHeight;
            
            if (EndTime < Time.time)
            {
                target.height = originHeight;
                break;
            }
            yield return null;
        }
        
        gameObject.SetActive (false);
    }

}
