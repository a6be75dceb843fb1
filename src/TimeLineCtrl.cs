/*
 * Plays the director, waits its duration in seconds, then deactivates this object; with no
 * director assigned, it stops at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineCtrl : MonoBehaviour {
    [SerializeField] private PlayableDirector director;

    IEnumerator Start() {
        if (director == null) { yield break; }
        director.Play();
        yield return YieldInstructionCache.WaitForSeconds((float)director.duration);
        gameObject.SetActive(false);
    }
}
