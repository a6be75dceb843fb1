/*
 * Runs a fade-covered handoff into a video-backed timeline. It fades to black, swaps the start
 * objects, starts the video and then the timeline, and fades back out. Near the timeline's end it
 * opens a fade popup and swaps the ended objects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;

public class TimeLineEndAlphaTweenWithVideoClip : MonoBehaviour {
    [SerializeField] private GameObject[] StartActiveObjs;
    [SerializeField] private GameObject[] StartDisableObjs;
    [SerializeField] private GameObject[] EndedActiveObjs;
    [SerializeField] private GameObject[] EndedDisableObjs;

    [SerializeField] private PlayableDirector playableDirector;
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private VideoClip videoClip;
    [SerializeField] private float fadeInTime;
    [SerializeField] private float fadeOutTime;

    IEnumerator Start () {
        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.SetFadeIn(Color.black, fadeInTime, null);
        // The start swap happens only after the screen has had fadeInTime to darken.
        yield return YieldInstructionCache.WaitForSeconds(fadeInTime);
        if (StartActiveObjs != null && StartActiveObjs.Length > 0) {
            for(int i = 0; i < StartActiveObjs.Length; i++) {
                if(StartActiveObjs[i] != null) {
                    StartActiveObjs[i].SetActive(true);
                }
            }
        }

        if (StartDisableObjs != null && StartDisableObjs.Length > 0) {
            for (int i = 0; i < StartDisableObjs.Length; i++) {
                if (StartDisableObjs[i] != null) {
                    StartDisableObjs[i].SetActive(false);
                }
            }
        }
        videoPlayer.Play();
        // The director starts only once the video reports isPlaying, so the timeline does not
        // begin before the video.
        while (!videoPlayer.isPlaying) { yield return null; }
        playableDirector.Play();
        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.SetFadeOut(Color.black, fadeOutTime, null);
        // Measured from the director's start: with duration 12 and fadeInTime 1.5, the popup opens
        // 10.5 seconds in.
        yield return YieldInstructionCache.WaitForSeconds((float)playableDirector.duration - fadeInTime);

        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(Color.black, fadeInTime, fadeOutTime);

        // Unlike the start swap, the ended swap runs right after OpenWindow, without waiting for
        // the fade.
        if (EndedActiveObjs != null && EndedActiveObjs.Length > 0) {
            for (int i = 0; i < EndedActiveObjs.Length; i++) {
                if (EndedActiveObjs[i] != null) {
                    EndedActiveObjs[i].SetActive(true);
                }
            }
        }

        if (EndedDisableObjs != null && EndedDisableObjs.Length > 0) {
            for (int i = 0; i < EndedDisableObjs.Length; i++) {
                if (EndedDisableObjs[i] != null) {
                    EndedDisableObjs[i].SetActive(false);
                }
            }
        }
    }
	
}
