/*
 * Two public outcomes. Success2FBoom opens a fade popup in fadeColor and swaps the listed objects.
 * Failed2FBoom opens the title-scene popup with a Failed message and failedType.
 */
using UnityEngine;

public class TimeLineEndedEvents : MonoBehaviour {
    [SerializeField] private float fadeInTime;
    [SerializeField] private float fadeOutTime;
    [SerializeField] private Color fadeColor;
    [SerializeField] private GameObject[] acriveObjs;
    [SerializeField] private GameObject[] disableObjs;
    public FailedType failedType;

    public void Success2FBoom() {
        // The swap follows OpenWindow immediately rather than waiting for the fade; null arrays
        // and entries are skipped.
        Singleton_PrefabUI<PopUpUITweenAlpha>.instance.OpenWindow(fadeColor, fadeInTime, fadeOutTime);
        if (acriveObjs != null && acriveObjs.Length > 0) {
            for (int i = 0; i < acriveObjs.Length; i++) {
                if (acriveObjs[i] != null) {
                    acriveObjs[i].SetActive(true);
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

    public void Failed2FBoom() {
        // Nothing is activated or deactivated on failure.
        Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", failedType, null);
        Debug.LogError("Game Failed");
    }
}
