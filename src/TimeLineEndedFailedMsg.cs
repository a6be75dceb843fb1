using System.Collections;
using UnityEngine;

public class TimeLineEndedFailedMsg : MonoBehaviour {
    [SerializeField] private TimeVideoClass verticalTimeLine;
    [TextArea]
    [SerializeField] private string failedMsg;

    public FailedType failedType;

    // Use this for initialization
    void Start () {
        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(PlayVertical());
	}
	
    IEnumerator PlayVertical() {
        // Autoplay is turned off, and a timeline that it already started when the root was
        // activated is stopped, so the video and timeline start only here, in order.
        if (verticalTimeLine.playableDirector.playOnAwake) {
            verticalTimeLine.playableDirector.playOnAwake = false;
            verticalTimeLine.playableDirector.Stop();
        }

        if (verticalTimeLine.videoPlayer.playOnAwake) {
            verticalTimeLine.videoPlayer.playOnAwake = false;
        }
        verticalTimeLine.videoPlayer.Play();
        // If this object turns inactive, the coroutine stops running, so the wait loop never times
        // out by itself.
        while (gameObject.activeSelf) {
            if (verticalTimeLine.videoPlayer.isPlaying) {
                break;
            }
            yield return null;
        }
        verticalTimeLine.playableDirector.Play();
        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration);
        // The failure message appears when the vertical timeline ends.
        Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow(failedMsg, failedType, null);
    }
}
