/*
 * On any trigger entry it clears UserInfo's second-story flag, then, only for a collider tagged
 * Hero or hero, activates acriveObjs and deactivates disableObjs, skipping null arrays and
 * entries.
 */
using UnityEngine;

public class SetFirstStoryWithTrigger : BaseEvent {
    [SerializeField]
    private GameObject[] acriveObjs;

    [SerializeField]
    private GameObject[] disableObjs;

    private void OnTriggerEnter(Collider col) {
        // This runs before the tag check, so any collider entering resets the flag.
        Singleton<UserInfo>.Instance.SetSecondStory(false);

        if (col.tag == "Hero" || col.tag == "hero") {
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
    }
}
