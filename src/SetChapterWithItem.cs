/*
 * Applies a chapter's scene setup at Start, only when UserInfo's NextChapterObjName equals
 * chapterName: it activates and deactivates the listed objects, then enables and disables the
 * listed colliders, skipping null entries.
 */
using UnityEngine;

public class SetChapterWithItem : MonoBehaviour {
    [SerializeField]
    private string chapterName;

    [SerializeField]
    private GameObject[] activeObjs;

    [SerializeField]
    private GameObject[] disableObjs;

    [SerializeField]
    private Collider[] activeCols;

    [SerializeField]
    private Collider[] disableCols;

    // Start is called before the first frame update
    private void Start() {
        if (!Singleton<UserInfo>.Instance.NextChapterObjName.Equals(chapterName)) {
            // On a mismatch the component disables itself and changes nothing.
            enabled = false;
            return;
        }

        for (int i = 0; i < activeObjs.Length; i++) {
            if (activeObjs[i] != null) {
                activeObjs[i].SetActive(true);
            }
        }

        // Deactivation runs after activation, so an object in both arrays ends up inactive; the
        // same holds for colliders.
        for (int i = 0; i < disableObjs.Length; i++) {
            if (disableObjs[i] != null) {
                disableObjs[i].SetActive(false);
            }
        }

        for (int i = 0; i < activeCols.Length; i++) {
            if (activeCols[i] != null) {
                activeCols[i].enabled = true;
            }
        }

        for (int i = 0; i < disableCols.Length; i++) {
            if (disableCols[i] != null) {
                disableCols[i].enabled = false;
            }
        }
    }
}
