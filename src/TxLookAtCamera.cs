/*
 * Each frame, copies the rotation of the hero's main camera onto this object, looking up the
 * camera transform once and caching it.
 */
using UnityEngine;

public class TxLookAtCamera : MonoBehaviour {
    private Transform target;

    void Update() {
        if(gameObject.activeSelf) {
            if(target == null) {
                target = Singleton<HeroChecker>.Instance.heroCtrl.mainCamera.transform;
            }
            transform.rotation = target.rotation;
        }
    }
}
