/*
 * Sets up the scene at Start for one of two story states, read from UserInfo's second-story flag.
 * Each state has its own four arrays; the chosen set is applied in the order activate objects,
 * enable colliders, disable colliders, deactivate objects, and the other set is left untouched.
 */
using UnityEngine;

public class SetSecondStoryWithItemCheck : MonoBehaviour {
    [SerializeField]
    private GameObject[] firstStoryActiveObjs;

    [SerializeField]
    private GameObject[] firstStoryDisableObjs;

    [SerializeField]
    private Collider[] firstStoryActiveCols;

    [SerializeField]
    private Collider[] firstStoryDisableCols;

    [SerializeField]
    private GameObject[] secondStoryActiveObjs;

    [SerializeField]
    private GameObject[] secondStoryDisableObjs;

    [SerializeField]
    private Collider[] secondStoryActiveCols;

    [SerializeField]
    private Collider[] secondStoryDisableCols;

    // Start is called before the first frame update
    private void Start() {
        // A true flag selects the second-story arrays and false selects the first-story ones; null
        // or empty arrays and null entries are skipped, so any array can be left unassigned.
        if (Singleton<UserInfo>.Instance.GetSecondStoryFlag()) {
            if (secondStoryActiveObjs != null && secondStoryActiveObjs.Length > 0) {
                for (int i = 0; i < secondStoryActiveObjs.Length; i++) {
                    if (secondStoryActiveObjs[i] != null) {
                        secondStoryActiveObjs[i].SetActive(true);
                    }
                }
            }

            if (secondStoryActiveCols != null && secondStoryActiveCols.Length > 0) {
                for (int i = 0; i < secondStoryActiveCols.Length; i++) {
                    if (secondStoryActiveCols[i] != null) {
                        secondStoryActiveCols[i].enabled = true;
                    }
                }
            }

            // Disabling runs after enabling, so a collider listed in both secondStoryActiveCols
            // and secondStoryDisableCols ends up disabled.
            if (secondStoryDisableCols != null && secondStoryDisableCols.Length > 0) {
                for (int i = 0; i < secondStoryDisableCols.Length; i++) {
                    if (secondStoryDisableCols[i] != null) {
                        secondStoryDisableCols[i].enabled = false;
                    }
                }
            }

            // Deactivation comes last, so an object in both secondStoryActiveObjs and
            // secondStoryDisableObjs ends inactive; deactivating a parent here also hides children
            // activated above.
            if (secondStoryDisableObjs != null && secondStoryDisableObjs.Length > 0) {
                for (int i = 0; i < secondStoryDisableObjs.Length; i++) {
                    if (secondStoryDisableObjs[i] != null) {
                        secondStoryDisableObjs[i].SetActive(false);
                    }
                }
            }
        } else {
            // First-story branch: the same four steps in the same order over the firstStory
            // arrays, with the same null handling and the same last-step-wins result for anything
            // listed twice.
            if (firstStoryActiveObjs != null && firstStoryActiveObjs.Length > 0) {
                for (int i = 0; i < firstStoryActiveObjs.Length; i++) {
                    if (firstStoryActiveObjs[i] != null) {
                        firstStoryActiveObjs[i].SetActive(true);
                    }
                }
            }

            if (firstStoryActiveCols != null && firstStoryActiveCols.Length > 0) {
                for (int i = 0; i < firstStoryActiveCols.Length; i++) {
                    if (firstStoryActiveCols[i] != null) {
                        firstStoryActiveCols[i].enabled = true;
                    }
                }
            }

            if (firstStoryDisableCols != null && firstStoryDisableCols.Length > 0) {
                for (int i = 0; i < firstStoryDisableCols.Length; i++) {
                    if (firstStoryDisableCols[i] != null) {
                        firstStoryDisableCols[i].enabled = false;
                    }
                }
            }

            if (firstStoryDisableObjs != null && firstStoryDisableObjs.Length > 0) {
                for (int i = 0; i < firstStoryDisableObjs.Length; i++) {
                    if (firstStoryDisableObjs[i] != null) {
                        firstStoryDisableObjs[i].SetActive(false);
                    }
                }
            }
        }
    }
}
