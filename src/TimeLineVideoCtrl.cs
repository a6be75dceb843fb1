/*
 * Plays a video-backed timeline each time this object is enabled. OnEnable hides the joystick,
 * optionally locks the hero, activates the video root and starts PlayVertical. PlayVertical
 * applies the start lists and clears playOnAwake. It then starts the audio and video, waits until
 * the video is playing, plays the director, waits the director's duration and runs EndedFunction.
 * TimeVideoClass groups the parts of one video timeline and is shared by the other video
 * controllers here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;

/// <summary>
/// A serializable holder, so the inspector edits the root object, director, video player, clip and
/// audio source as one nested field.
/// </summary>
[System.Serializable]
public class TimeVideoClass
{
    public GameObject rootObj;
    public PlayableDirector playableDirector;
    public VideoPlayer videoPlayer;
    public VideoClip videoClip;
    public AudioSource audioSource;
}
public class TimeLineVideoCtrl : MonoBehaviour
{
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
    private Collider[] StartActiveCols;
    [SerializeField]
    private Collider[] StartDisableCols;

    [SerializeField]
    private Collider[] EndedActiveCols;
    [SerializeField]
    private Collider[] EndedDisableCols;

    [SerializeField]
    private bool bIsState = true;
    // Use this for initialization
    void OnEnable()
    {
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);
        if (bIsState)
        {
           
            // Unlike the other controllers, this call passes its third flag as true.
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, true);
        }
        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(PlayVertical());
    }
    private IEnumerator PlayVertical()
    {
        StartFunction();

        // Clearing playOnAwake leaves the start of playback to this coroutine.
        if (verticalTimeLine.playableDirector.playOnAwake)
        {
            verticalTimeLine.playableDirector.playOnAwake = false;
        }

        if (verticalTimeLine.videoPlayer.playOnAwake)
        {
            verticalTimeLine.videoPlayer.playOnAwake = false;
        }

        // With an audio source the audio and the video start together.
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

        // The loop checks once per frame until the video plays, so the director starts together
        // with the video. It also ends if this object is no longer active itself.
        while (gameObject.activeSelf)
        {
            if (verticalTimeLine.videoPlayer.isPlaying)
                break;

            yield return null;
        }

        Debug.Log("TimeLinePlay()");

        // The joystick is hidden again right before the director starts.
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);
        verticalTimeLine.playableDirector.Play();

        // The wait uses the director's length, not the video clip's length.
        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration);

        EndedFunction();
    }
    
    private void StartFunction()
    {
        // Object entries are not null-checked here, so every slot in these arrays must be
        // assigned. Collider slots may be null.
        if (StartActiveObjs != null && StartActiveObjs.Length > 0)
            foreach (var obj in StartActiveObjs)
                obj.SetActive(true);

        if (StartDisableObjs != null && StartDisableObjs.Length > 0)
            foreach (var obj in StartDisableObjs)
                obj.SetActive(false);

        if (StartActiveCols != null && StartActiveCols.Length > 0)
            for (int i = 0; i < StartActiveCols.Length; i++)
                if (StartActiveCols[i] != null)
                    StartActiveCols[i].enabled = true;

        if (StartDisableCols != null && StartDisableCols.Length > 0)
            for (int i = 0; i < StartDisableCols.Length; i++)
                if (StartDisableCols[i] != null)
                    StartDisableCols[i].enabled = false;

    }
    private void EndedFunction()
    {
        if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
            foreach (var obj in EndedActiveObjs)
                obj.SetActive(true);

        if (EndedActiveCols != null && EndedActiveCols.Length > 0)
            for (int i = 0; i < EndedActiveCols.Length; i++)
                if (EndedActiveCols[i] != null)
                    EndedActiveCols[i].enabled = true;

        if (EndedDisableCols != null && EndedDisableCols.Length > 0)
            for (int i = 0; i < EndedDisableCols.Length; i++)
                if (EndedDisableCols[i] != null)
                    EndedDisableCols[i].enabled = false;

        // The hero and joystick come back before EndedDisableObjs is applied.
        if (bIsState)
        {
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
            Singleton<HeroChecker>.Instance.SetVisibleJoyStick(true);
        }

        if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
            foreach (var obj in EndedDisableObjs)
                obj.SetActive(false);
    }

}
