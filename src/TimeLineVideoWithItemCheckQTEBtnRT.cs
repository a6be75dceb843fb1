/*
 * Plays a video-backed timeline with a QTE button and picks an outcome once, by whether the player
 * holds the item named by checkItem. OnEnable freezes the hero, rewinds the director and starts
 * VerticalPlay. VerticalPlay applies the start lists, starts the video, waits for it to play, then
 * starts the director and sets bIsPlaying. After that, a tap seen by Update runs ItemCheck at
 * once; otherwise the coroutine runs it when the duration has passed. A tap only brings the check
 * forward, since the result depends solely on ItemList, and bIsCheck is shared by both paths so
 * the outcome lists are applied a single time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeLineVideoWithItemCheckQTEBtnRT : MonoBehaviour {
    [SerializeField]
    private string checkItem;

    // QTE Node
    [SerializeField]
    private QTEBtnWithTimeLineChecker qteBtn;
    [SerializeField]
    private TimeVideoClass verticalTimeLine;

    // QTE Ended Node
    [SerializeField]
    private GameObject[] startActiveObjs;
    [SerializeField]
    private GameObject[] startDisableObjs;
    [SerializeField]
    private GameObject[] successActiveObjs;
    [SerializeField]
    private GameObject[] successDisableObjs;
    [SerializeField]
    private GameObject[] failedActiveObjs;
    [SerializeField]
    private GameObject[] failedDisableObjs;

    bool bIsPlaying = false;
    /// <summary>
    /// Guards ItemCheck so it runs only once per enable, on a tap or when the timeline ends.
    /// </summary>
    bool bIsCheck = false;

    void OnEnable() {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);

        // The hero lock and hidden joystick are applied before this check, so they stay in effect
        // when it returns here.
        if (qteBtn == null) {
            Debug.LogError("### QTEBtn is NULL ###");
            return;
        }

        // Both flags are reset on each enable, so a re-enabled component ignores taps until
        // playback starts and can check once more.
        bIsPlaying = false;
        bIsCheck = false;
        // Rewinding the director makes a replay start from the beginning of the timeline.
        verticalTimeLine.playableDirector.time = 0;
        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(VerticalPlay());
    }

    IEnumerator VerticalPlay() {
        StartFunction();
        verticalTimeLine.videoPlayer.Play();

        while(gameObject.activeSelf) {
            if(verticalTimeLine.videoPlayer.isPlaying) {
                break;
            }
            yield return null;
        }
        verticalTimeLine.playableDirector.Play();
        // This is set only after the director starts, so Update ignores taps made while the video
        // is still getting ready.
        bIsPlaying = true;
        // Runs ItemCheck after the full timeline duration, unless a tap already ran it.
        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration);
        if(!bIsCheck) {
            bIsCheck = true;
            ItemCheck();
        }
    }

    /// <summary>
    /// Polls the button each frame once playback has started; the two early returns keep ItemCheck
    /// to a single call per enable.
    /// </summary>
    void Update() {
        if(!bIsPlaying) {
            return;
        }
        if(bIsCheck) {
            return;
        }

        if(qteBtn.bIsTouched) {
            bIsCheck = true;
            ItemCheck();
        }
    }

    /// <summary>
    /// Chooses the success lists when ItemList contains checkItem and the failed lists otherwise.
    /// In each branch activations run before deactivations, so an object listed in both ends up
    /// disabled. Null arrays and null entries are skipped.
    /// </summary>
    void ItemCheck() {
        if(Singleton<UserInfo>.Instance.ItemList.Contains(checkItem)) {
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
}
