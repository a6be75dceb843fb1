/*
 * Plays a video-backed timeline with a QTE button, then shows success or failure objects depending
 * on whether the button was touched. OnEnable may freeze the hero, activates the timeline root and
 * starts PlayVertical. PlayVertical applies the start lists, clears playOnAwake, starts the video,
 * waits until it plays, then starts the director and waits for its duration before QTECheck reads
 * the button. Unlike the item-check variant, a tap does not end the wait early: the button state
 * is read once, at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeLineVideoWithQTEBtn : MonoBehaviour {
    [SerializeField]
    private TimeVideoClass verticalTimeLine;

    // QTE Node
    [SerializeField]
    private QTEBtnWithTimeLineChecker qteBtn;

    // QTE Ended Node
    [SerializeField]
    private GameObject[] startActiveObjs;
    [SerializeField]
    private GameObject[] startDisableObjs;
    [SerializeField]
    private GameObject[] endedActiveObjs;
    [SerializeField]
    private GameObject[] endedDisableObjs;
    [SerializeField]
    private GameObject[] successActiveObjs;
    [SerializeField]
    private GameObject[] successDisableObjs;
    [SerializeField]
    private GameObject[] failedActiveObjs;
    [SerializeField]
    private GameObject[] failedDisableObjs;
    /// <summary>
    /// When false, OnEnable leaves the hero's rotation and movement as they are; nothing in this
    /// class turns them back on.
    /// </summary>
    [SerializeField]
    private bool bIsState = true;

    void OnEnable() {
        if(bIsState) {
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        }
        // This check comes after the hero lock, so an early return still leaves the hero frozen
        // when bIsState is true.
        if(qteBtn == null) {
            Debug.LogError("### QTEBtn Is NULL ###");
            return;
        }
        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(PlayVertical());
    }

    IEnumerator PlayVertical() {
        StartFunction();
        // playOnAwake is cleared on both components so that later activations do not start them by
        // themselves and this coroutine decides when they start.
        if(verticalTimeLine.playableDirector.playOnAwake) {
            verticalTimeLine.playableDirector.playOnAwake = false;
        }
        if(verticalTimeLine.videoPlayer.playOnAwake) {
            verticalTimeLine.videoPlayer.playOnAwake = false;
        }

        verticalTimeLine.videoPlayer.Play();

        // The director starts only after the video reports playing, so the two begin together.
        while(gameObject.activeSelf) {
            if(verticalTimeLine.videoPlayer.isPlaying) {
                break;
            }
            yield return null;
        }
        verticalTimeLine.playableDirector.Play();
        // The wait uses the director's duration; touches during this time are what QTECheck sees.
        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration);
        QTECheck();
    }

    /// <summary>
    /// Reads bIsTouched once: true applies the success lists and false applies the failed lists. In
    /// each branch activations run before deactivations, so an object listed in both ends up
    /// disabled; null arrays and entries are skipped.
    /// </summary>
    void QTECheck() {
        if(qteBtn.bIsTouched) {
            if(successActiveObjs != null && successActiveObjs.Length > 0) {
                for(int i = 0; i < successActiveObjs.Length; i++) {
                    if(successActiveObjs[i] != null) {
                        successActiveObjs[i].SetActive(true);
                    }
                }
            }

            if(successDisableObjs != null && successDisableObjs.Length > 0) {
                for(int i = 0; i < successDisableObjs.Length; i++) {
                    if(successDisableObjs[i] != null) {
                        successDisableObjs[i].SetActive(false);
                    }
                }
            }
        }
        else {
            if(failedActiveObjs != null && failedActiveObjs.Length > 0) {
                for(int i = 0; i < failedActiveObjs.Length; i++) {
                    if(failedActiveObjs[i] != null) {
                        failedActiveObjs[i].SetActive(true);
                    }
                }
            }

            if(failedDisableObjs != null && failedDisableObjs.Length > 0) {
                for(int i = 0; i < failedDisableObjs.Length; i++) {
                    if(failedDisableObjs[i] != null) {
                        failedDisableObjs[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Activates and then deactivates the start lists, so an object in both ends up disabled; null
    /// arrays and entries are skipped.
    /// </summary>
    void StartFunction() {
        if(startActiveObjs != null && startActiveObjs.Length > 0) {
            for(int i = 0; i < startActiveObjs.Length; i++) {
                if(startActiveObjs[i] != null) {
                    startActiveObjs[i].SetActive(true);
                }
            }
        }

        if(startDisableObjs != null && startDisableObjs.Length > 0) {
            for(int i = 0; i < startDisableObjs.Length; i++) {
                if(startDisableObjs[i] != null) {
                    startDisableObjs[i].SetActive(false);
                }
            }
        }
    }
    
    /// <summary>
    /// Applies the ended lists in the same activate-then-deactivate order, skipping null arrays and
    /// entries.
    /// </summary>
    void EndedFunction() {
        if(endedActiveObjs != null && endedActiveObjs.Length > 0) {
            for(int i = 0; i < endedActiveObjs.Length; i++) {
                if(endedActiveObjs[i] != null) {
                    endedActiveObjs[i].SetActive(true);
                }
            }
        }

        if(endedDisableObjs != null && endedDisableObjs.Length > 0) {
            for(int i = 0; i < endedDisableObjs.Length; i++) {
                if(endedDisableObjs[i] != null) {
                    endedDisableObjs[i].SetActive(false);
                }
            }
        }
    }
}
