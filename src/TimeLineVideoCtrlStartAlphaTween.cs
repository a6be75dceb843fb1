/*
 * Runs a video-backed timeline as a cutscene with optional fades at its start and end. OnEnable
 * hides outlines, locks the hero, hides the joystick, applies the start lists and starts
 * PlayVertical. PlayVertical plays the video and fades in when both fade times are positive. It
 * then waits for the video to play, runs the director and stops fadeInTime before its end to fade
 * and wait again. EndedFunction shows the joystick and applies the ended lists and colliders. It
 * then sets the hero state from bIsEndedState, activates the hero object and deactivates this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;
public class TimeLineVideoCtrlStartAlphaTween : MonoBehaviour {
    [SerializeField]
    private TimeVideoClass verticalTimeLine;
    [SerializeField]
    private Color fadeColor;
    [SerializeField]
    private float fadeInTime;
    [SerializeField]
    private float fadeOutTime;

    [SerializeField]
    private GameObject[] StartActiveObjs;
    [SerializeField]
    private GameObject[] StartDisableObjs;

    [SerializeField]
    private GameObject[] EndedActiveObjs;
    [SerializeField]
    private GameObject[] EndedDisableObjs;

    [SerializeField]
    private Collider[] ActiveColliders;
    [SerializeField]
    private Collider[] DisableColliders;
    /// <summary>
    /// True keeps the hero's rotation and movement locked after the cutscene; false restores them.
    /// </summary>
    public bool bIsEndedState = false;
    private float playableTime;

    void OnEnable()
    {
        Singleton<EventMgr>.Instance.AllVisibleOffOutline();

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);

        StartFunction();

        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(PlayVertical());
    }

    private IEnumerator PlayVertical()
    {
        if (verticalTimeLine.playableDirector.playOnAwake)
        {
            verticalTimeLine.playableDirector.playOnAwake = false;
        }

        if (verticalTimeLine.videoPlayer.playOnAwake)
        {
            verticalTimeLine.videoPlayer.playOnAwake = false;
        }

        // The video is played without a Prepare step, so the isPlaying loop below may wait several
        // frames.
        verticalTimeLine.videoPlayer.Play();

        if (fadeInTime > 0 && fadeOutTime > 0)
        {
            Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(fadeColor, fadeInTime, fadeOutTime);
        }

        while (gameObject.activeSelf)
        {
            if (verticalTimeLine.videoPlayer.isPlaying)
                break;

            yield return null;
        }

        verticalTimeLine.playableDirector.Play();

        // With a duration of 8 and a fadeInTime of 0.5, this waits 7.5 s, fades and waits 0.5 s,
        // ending at 8 s. With a fadeInTime of 1 and a fadeOutTime of 0, it waits 7 s and skips the
        // fade block, ending at 7 s.
        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration - fadeInTime);

        if (fadeInTime > 0 && fadeOutTime > 0)
        {
            Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(fadeColor, fadeInTime, fadeOutTime);
            yield return YieldInstructionCache.WaitForSeconds(fadeInTime);
        }

        EndedFunction();
    }

    private void StartFunction()
    {
        if (StartActiveObjs != null && StartActiveObjs.Length > 0)
            foreach (var obj in StartActiveObjs)
                obj.SetActive(true);

        if (StartDisableObjs != null && StartDisableObjs.Length > 0)
            foreach (var obj in StartDisableObjs)
                obj.SetActive(false);
    }

    private void EndedFunction()
    {
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(true);

        if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
            foreach (var obj in EndedActiveObjs)
                obj.SetActive(true);

        if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
            foreach (var obj in EndedDisableObjs)
                obj.SetActive(false);

        // Collider entries are not null-checked, so each slot must be assigned.
        if(ActiveColliders != null && ActiveColliders.Length > 0)
            foreach (var col in ActiveColliders)
                col.enabled = true;

        if (DisableColliders != null && DisableColliders.Length > 0)
            foreach (var col in DisableColliders)
                col.enabled = false;

        if (bIsEndedState)
        {
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        }
        else
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);

        // The hero object is activated even when bIsEndedState keeps it locked.
        Singleton<HeroChecker>.Instance.heroCtrl.gameObject.SetActive(true);
        // This runs last, and no yield follows in the coroutine.
        this.gameObject.SetActive(false);
    }
}
