/*
 * When the one configured object enters this trigger, activates one inspector-set object group,
 * deactivates another, then deactivates its own GameObject; other colliders are ignored.
 */
using UnityEngine;

public class ObjectTriggerEvents : MonoBehaviour {

    [SerializeField]
    GameObject targetTriggerObject;

    [SerializeField]
    GameObject[] acriveObjs;
    [SerializeField]
    GameObject[] disableObjs;

    private void OnDestroy()
    {
        targetTriggerObject = null;
        acriveObjs = null;
        disableObjs = null;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject == targetTriggerObject)
        {
            Debug.Log("ObjectTriggerEvents Enter");
            if (acriveObjs != null && acriveObjs.Length > 0)
            {
                for (int i = 0; i < acriveObjs.Length; i++)
                {
                    if (acriveObjs[i] != null)
                    {
                        acriveObjs[i].SetActive(true);
                    }
                }
            }

            if (disableObjs != null && disableObjs.Length > 0)
            {
                for (int i = 0; i < disableObjs.Length; i++)
                {
                    if (disableObjs[i] != null)
                    {
                        disableObjs[i].SetActive(false);
                    }
                }
            }

            // Switched off last, it stops receiving trigger events until something reactivates it,
            // so the group switch runs once per activation.
            gameObject.SetActive(false);
        }
    }
}
