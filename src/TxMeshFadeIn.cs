/*
 * Fades the attached TextMeshPro from transparent to opaque over fadeInTime seconds, starting when
 * the component starts.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TxMeshFadeIn : MonoBehaviour {
    TextMeshPro textmesh;
    [SerializeField]
    float fadeInTime;

    IEnumerator Start() {
        textmesh = GetComponent<TextMeshPro>();
        textmesh.alpha = 0f;

        float StartTime = Time.time;
        float Endtime = StartTime + fadeInTime;

        while(gameObject.activeSelf) {
            // This is the fraction of the fade still remaining. With fadeInTime 2, at 0.5 s
            // elapsed it is 0.75, giving alpha 0.25; a non-positive fadeInTime gives full alpha at
            // once.
            float clampVal = fadeInTime > 0f ? Mathf.Clamp((Endtime - Time.time) / fadeInTime, 0f, 1f) : 0f;
            textmesh.alpha = 1f - clampVal;

            if(Endtime < Time.time) {
                textmesh.alpha = 1f;
                break;
            }
            yield return null;
        }
        yield return null;
    }
}
