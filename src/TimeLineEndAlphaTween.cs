/*
 * Waits until the director is within fadeInTime of its end, opens a black fade popup, and after
 * the fade-in swaps the listed objects, skipping nulls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineEndAlphaTween : MonoBehaviour {
    [SerializeField] private GameObject[] activeObjs;
    [SerializeField] private GameObject[] disableObjs;

    [SerializeField] private PlayableDirector playableDirector;
    [SerializeField] private float fadeInTime;
    [SerializeField] private float fadeOutTime;

    IEnumerator Start() {
        Debug.Log("Start");
        // Without a director, nothing is faded or swapped.
        if (playableDirector == null) {
            Debug.Log("PlayableDirector NULL");
            yield break; }
        // Polled every frame. With duration 10 and fadeInTime 2, the popup opens at 8 seconds and
        // the swap comes about 2 seconds later, near the end of the timeline.
        while (playableDirector.time < playableDirector.duration - fadeInTime) { yield return null; }
        Debug.LogError("PopupuiAlpha");
        Singleton_PrefabUI<PopUpUITweenAlpha>.instance.OpenWindow(Color.black, fadeInTime, fadeOutTime);
        // The objects are swapped once the fade-in has covered the screen.
        yield return YieldInstructionCache.WaitForSeconds(fadeInTime);
        if (activeObjs != null && activeObjs.Length > 0) {
            for (int i = 0; i < activeObjs.Length; i++) {
                if (activeObjs[i] != null) {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (disableObjs != null && disableObjs.Length > 0) {
            for (int i = 0; i < disableObjs.Length; i++) {
                if (disableObjs[i] != null) {
                    disableObjs[i].SetActive(false);
                }
            }
        }
    }
}
