/*
 * When a collider carrying the target object's tag enters this trigger, this collider becomes
 * solid and every rigidbody under the target is handed to physics with gravity. Start caches the
 * tag, the rigidbodies and this collider. OnTriggerEnter acts on the first matching entry only.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeLineTriggerChecker : MonoBehaviour {

    private string tagName;

    [SerializeField]
    private GameObject targetObj;

    private bool bIsHit;

    private List<Rigidbody> targetObjRig = null;
    private Collider thisCol;
    // Use this for initialization
    void Start ()
    {
        if(targetObj == null)
        {
            return;
        }

        // The tag is read once. A tag changed on the target later is not seen.
        tagName = targetObj.tag;

        // If the target has no rigidbodies, targetObjRig stays null and thisCol is never fetched,
        // so entries are then ignored.
        if (targetObj.GetComponentsInChildren<Rigidbody>() == null || targetObj.GetComponentsInChildren<Rigidbody>().Length <= 0)
        {
            return;
        }

        var rigidbodies = targetObj.GetComponentsInChildren<Rigidbody>();

        targetObjRig = new List<Rigidbody>();

        for (int i = 0; i < rigidbodies.Length; i++)
            targetObjRig.Add(rigidbodies[i]);
        bIsHit = false;
        thisCol = this.gameObject.GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals(tagName))
        {
            // Fires only once, and not at all when Start found no rigidbodies; later entries are
            // ignored.
            if (bIsHit || targetObjRig == null)
                return;

            bIsHit = true;

            // With isTrigger off, this collider blocks other colliders instead of only reporting
            // overlaps.
            thisCol.isTrigger = false;

            for (int i = 0; i < targetObjRig.Count; i++)
            {
                targetObjRig[i].isKinematic = false;
                targetObjRig[i].useGravity = true;
            }
        }
    }


}
