/*
 * Button handler that turns on every non-null object in ActiveObjs, then turns off every non-null
 * object in DisableObjs, skipping null or empty arrays.
 */
using UnityEngine;

public class DrawingExit : MonoBehaviour {
    [SerializeField] private GameObject[] ActiveObjs;
    [SerializeField] private GameObject[] DisableObjs;

    public void OnClickExitBtn() {
        Debug.Log("DrawingExit");

        if(ActiveObjs != null && ActiveObjs.Length > 0) {
            for(int i = 0; i < ActiveObjs.Length; i++) {
                if(ActiveObjs[i] != null) {
                    ActiveObjs[i].SetActive(true);
                }
            }
        }

        // This runs after activation, so an object listed in both arrays ends up inactive.
        if(DisableObjs != null && DisableObjs.Length > 0) {
            for(int i = 0; i < DisableObjs.Length; i++) {
                if(DisableObjs[i] != null) {
                    DisableObjs[i].SetActive(false);
                }
            }
        }
    }
}
