/*
 * Plays a video-backed timeline and then moves on to the next scene. OnEnable fully locks the
 * hero, hides the joystick, activates the video root and starts PlayVertical. PlayVertical applies
 * the start lists and clears playOnAwake. It then prepares the video, starts the audio and video,
 * waits until the video plays, runs the director for its duration, applies the ended lists and
 * frees hero movement. Last, SceneChange chooses the next chapter object by the user's
 * second-story flag and changes scene. StopTimeLine cuts the sequence short, so the ended lists
 * and the scene change never run. OnDisable switches off DisableObjs on any disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;
public class TimeLineVideoCtrlSceneChanger : MonoBehaviour {
    [SerializeField]
    private TimeVideoClass verticalTimeLine;
    [SerializeField]
    private GameObject[] StartActiveObjs;
    [SerializeField]
    private GameObject[] StartDisableObjs;

    [SerializeField]
    private GameObject[] EndedActiveObjs;
    [SerializeField]
    private GameObject[] EndedDisableObjs;

    [SerializeField]
    private GameObject[] DisableObjs;


    [SerializeField]
    private string sceneName;

    [SerializeField]
    private string firstStoryObj;
    [SerializeField]
    private string secondStoryObj;

    private void OnEnable()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);
        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(PlayVertical());
    }

    /// <summary>
    /// This runs whether or not the timeline finished.
    /// </summary>
    private void OnDisable()
    {
        if(DisableObjs != null && DisableObjs.Length > 0)
        {
            for(int i = 0; i < DisableObjs.Length; i++)
            {
                if (DisableObjs[i] != null)
                    DisableObjs[i].SetActive(false);
            }
        }
    }

    private IEnumerator PlayVertical()
    {
        StartFunction();

        if (verticalTimeLine.playableDirector.playOnAwake)
        {
            verticalTimeLine.playableDirector.playOnAwake = false;
        }

        if (verticalTimeLine.videoPlayer.playOnAwake)
        {
            verticalTimeLine.videoPlayer.playOnAwake = false;
        }

        // Preparing first and waiting for isPrepared keeps the wait for isPlaying below short and
        // lines the video up before the director starts.
        verticalTimeLine.videoPlayer.Prepare();

        while (gameObject.activeSelf)
        {
            if (verticalTimeLine.videoPlayer.isPrepared)
                break;

            yield return null;
        }
        if (verticalTimeLine.audioSource != null)
        {
            Debug.Log("Au");

            verticalTimeLine.audioSource.Play();

            verticalTimeLine.videoPlayer.Play();
        }
        else
        {
            Debug.LogWarning("NULL");
            verticalTimeLine.videoPlayer.Play();
        }

        while (gameObject.activeSelf)
        {
            if (verticalTimeLine.videoPlayer.isPlaying)
                break;

            yield return null;
        }

        verticalTimeLine.playableDirector.Play();

        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration);

        EndedFunction();

        SceneChange();
    }

    private void StartFunction()
    {
        // Entries are not null-checked, so every slot must be assigned.
        if (StartActiveObjs != null && StartActiveObjs.Length > 0)
            foreach (var obj in StartActiveObjs)
                obj.SetActive(true);

        if (StartDisableObjs != null && StartDisableObjs.Length > 0)
            foreach (var obj in StartDisableObjs)
                obj.SetActive(false);
    }

    private void EndedFunction()
    {
        if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
            foreach (var obj in EndedActiveObjs)
                obj.SetActive(true);

        if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
            foreach (var obj in EndedDisableObjs)
                obj.SetActive(false);

        // The joystick is not shown again here.
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
    }

    private void SceneChange()
    {
        //####예외처리
        if (string.IsNullOrEmpty(sceneName))
            return;

        // Both story names are required. If either is empty, no chapter name is written and no
        // scene change happens.
        if (string.IsNullOrEmpty(firstStoryObj) || string.IsNullOrEmpty(secondStoryObj))
            return;

        if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
            Singleton<UserInfo>.Instance.NextChapterObjName = firstStoryObj;
        else
            Singleton<UserInfo>.Instance.NextChapterObjName = secondStoryObj;

        Singleton<MixerManager>.Instance.CloseSceneFadeOutMixerWithSceneChange(sceneName);
    }
    public void StopTimeLine()
    {
        StopAllCoroutines();
        // Only the director is stopped. The video player and audio source keep their current
        // state.
        verticalTimeLine.playableDirector.Stop();
    }
}
