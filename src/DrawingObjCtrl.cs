/*
 * Gathers the DrawingObjRay components under this object on enable. Each of them calls RayObjSet
 * upward when its ray finds a transparent pixel. Once every gathered ray reports bIsTri,
 * activeObjs are turned on and disableObjs off, and bIsEnded locks the swap.
 */
using UnityEngine;

public class DrawingObjCtrl : MonoBehaviour {
    private DrawingObjRay[] rayObjs;

    [SerializeField] private GameObject[] activeObjs;
    [SerializeField] private GameObject[] disableObjs;

    private bool bIsEnded;

    private void OnEnable() {
        bIsEnded = false;
        // The list is gathered again on each enable, which also clears bIsEnded so the swap can
        // happen again.
        rayObjs = transform.GetComponentsInChildren<DrawingObjRay>();
    }

    public void RayObjSet() {
        if(rayObjs == null) { return; }
        if(rayObjs.Length <= 0) { return; }
        if(bIsEnded) { return; }
        bool bIsUnerased = false;
        for(int i = 0; i < rayObjs.Length; i++) {
            if (rayObjs[i].bIsTri) {
                // 참이면 다음 것도 확인해서
            }
            else {
                bIsUnerased = true;
                return;
                // 거짓이면 반복문 종료하고 끝
            }
        }
        if (bIsUnerased) {
            // 종료
            return;
        }
        foreach(GameObject go in activeObjs) {
            go.SetActive(true);
        }
        foreach(GameObject go in disableObjs) {
            go.SetActive(false);
        }
        bIsEnded = true;
    }
}
