/*
 * Runs a timeline as a cutscene. During the cutscene it hides outlines and locks the hero; around
 * the cutscene it fades the screen in and out. Start is a coroutine. It applies the start lists
 * and, if a child video exists, prepares and plays it before starting the director. It then fades,
 * waits until fadeInTime before the end, fades again, restores the hero and deactivates this
 * object. Deactivating this object triggers OnDisable, which applies the ended object lists and
 * collider changes. The ending state is therefore tied to this object being disabled, not to the
 * coroutine itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;

public class TimeLineStartAlphaTween : MonoBehaviour {

    [SerializeField]
    private PlayableDirector director;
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
    private Collider[] activeColliders;
    [SerializeField]
    private Collider[] disableColliders;

    private float playableTime;

    private IEnumerator Start()
    {
        Singleton<EventMgr>.Instance.AllVisibleOffOutline();

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);

        if (StartActiveObjs != null && StartActiveObjs.Length > 0)
        {
            for (int i = 0; i < StartActiveObjs.Length; i++)
            {
                if (StartActiveObjs[i] != null)
                    StartActiveObjs[i].SetActive(true);
            }
        }

        // Start lists are applied before any waiting, so the switch happens in the first frame.
        if (StartDisableObjs != null && StartDisableObjs.Length > 0)
        {
            for (int i = 0; i < StartDisableObjs.Length; i++)
            {
                if (StartDisableObjs[i] != null)
                    StartDisableObjs[i].SetActive(false);
            }
        }

        playableTime = (float)director.playableAsset.duration;

        //Vid
        var videoPlayer = transform.GetComponentInChildren<VideoPlayer>();
        if (videoPlayer != null)
        {
            // The video must be prepared before Play, and the code waits until isPrepared and then
            // isPlaying. This keeps the director from starting ahead of the first video frame.
            videoPlayer.Prepare();

            while (true)
            {
                if (videoPlayer.isPrepared)
                {
                    break;
                }
                yield return null;
            }
            videoPlayer.Play();

            while (true)
            {
                if (videoPlayer.isPlaying)
                {
                    break;
                }
                yield return null;
            }
            // The director is only started inside the video branch.
            director.Play();
        }

        // The opening fade runs only when both times are positive.
        if (fadeInTime > 0 && fadeOutTime > 0)
        {
            Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(fadeColor, fadeInTime, fadeOutTime);
        }

        // With a duration of 10 and a fadeInTime of 1, this waits 9 s, fades, and then waits 1 s
        // more, so the hero is freed at the 10 s mark.
        yield return YieldInstructionCache.WaitForSeconds((float)director.duration - fadeInTime);
        
        // This closing fade is not guarded by the positive-time check.
        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(fadeColor, fadeInTime, fadeOutTime);

        yield return YieldInstructionCache.WaitForSeconds(fadeInTime);

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
        Singleton<HeroChecker>.Instance.heroCtrl.gameObject.SetActive(true);
        // Deactivation calls OnDisable below. That applies the ended state after the hero has been
        // restored.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// This runs on any disable, including one before the timeline finishes, so the ended lists and
    /// colliders can take effect early.
    /// </summary>
    private void OnDisable()
    {
        if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
        {
            for (int i = 0; i < EndedActiveObjs.Length; i++)
            {
                if (EndedActiveObjs[i] != null)
                    EndedActiveObjs[i].SetActive(true);
            }
        }

        if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
        {
            for (int i = 0; i < EndedDisableObjs.Length; i++)
            {
                if (EndedDisableObjs[i] != null)
                    EndedDisableObjs[i].SetActive(false);
            }
        }

        if (activeColliders != null && activeColliders.Length > 0)
            for (int i = 0; i < activeColliders.Length; i++)
                if (activeColliders[i] != null)
                    activeColliders[i].enabled = true;

        if (disableColliders != null && disableColliders.Length > 0)
            for (int i = 0; i < disableColliders.Length; i++)
                if (disableColliders[i] != null)
                    disableColliders[i].enabled = false;
    }

}
