/*
 * Fades the attached TextMeshPro from opaque to transparent over fadeOuttime seconds when the
 * component starts, and does nothing if the object has no TextMeshPro.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TxMeshFadeOut : MonoBehaviour {
    TextMeshPro textmesh;
    [SerializeField]
    float fadeOuttime;

    IEnumerator Start() {
        textmesh = GetComponent<TextMeshPro>();
        if(textmesh == null) {
            yield break;
        }

        textmesh.alpha = 1f;

        float StartTime = Time.time;
        float EndTime = StartTime + fadeOuttime;

        while(gameObject.activeSelf) {
            // Alpha equals the fraction of time remaining: with fadeOuttime 4, alpha is 0.75 at 1
            // s elapsed and 0.5 at 2 s.
            float clampVal = Mathf.Clamp((EndTime - Time.time) / fadeOuttime, 0f, 1f);
            textmesh.alpha = clampVal;

            if(EndTime < Time.time) {
                textmesh.alpha = 0f;
                break;
            }

            yield return null;
        }
    }
}
