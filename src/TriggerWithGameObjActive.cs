/*
 * When a Hero-tagged collider enters, activates activeObj and deactivates itself; without
 * activeObj, nothing happens.
 */
using UnityEngine;

public class TriggerWithGameObjActive : MonoBehaviour {
    public GameObject activeObj;

    private void OnTriggerEnter(Collider col) {
        if(col.tag == "Hero") {
            if (activeObj == null) { return; }
            activeObj.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
