/*
 * Waits for a director's length, then records which story object the next chapter should use and
 * changes scene through the mixer fade. If a child VideoPlayer exists, the video is started first
 * and the director only starts once the video reports playing. Without a video the director is not
 * started here; the coroutine only waits its duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Video;

public class TimeLineEndedSceneChanger : MonoBehaviour {

    [SerializeField]
    private PlayableDirector director;
    [SerializeField]
    private string sceneName;

    [SerializeField]
    private string firstStoryObj;
    [SerializeField]
    private string secondStoryObj;

    private IEnumerator Start()
    {
        if (director == null)
            yield break;
        //Vid
        var videoPlayer = transform.GetComponentInChildren<VideoPlayer>();
        if (videoPlayer != null)
        {
            videoPlayer.Play();

            // This checks once per frame, so the timeline starts in the first frame the video is
            // actually playing.
            while (true)
            {
                if (videoPlayer.isPlaying)
                {
                    break;
                }
                yield return null;
            }
            director.Play();
        }
        yield return YieldInstructionCache.WaitForSeconds((float)director.duration);

        if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
            Singleton<UserInfo>.Instance.NextChapterObjName = firstStoryObj;
        else
            Singleton<UserInfo>.Instance.NextChapterObjName = secondStoryObj;

        // The chapter object name is written even when sceneName is empty; only the scene change
        // is skipped.
        if (!string.IsNullOrEmpty(sceneName))
            Singleton<MixerManager>.Instance.CloseSceneFadeOutMixerWithSceneChange(sceneName);
    }

}
