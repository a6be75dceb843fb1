/*
 * Moves an object between a held state and a released physics state. Start makes sure a Rigidbody
 * exists and registers the object with EventMgr. ZoomAction holds it: ZoomActiveObj is shown, the
 * collider becomes a trigger, motion and gravity stop, and the tag becomes SwipeObj.
 * ZoomActionEnded and both SwipeAction overloads undo this with tag ZoomHandObj, calling
 * TargetCheck while ZoomActiveObj is set.
 */
using System;
using UnityEngine;

public class ZoomHandEvent : MonoBehaviour
{
    private Rigidbody thisRig;

    /// <summary>
    /// Public, but Start overwrites it with this object's collider, which every action then uses
    /// without a null check.
    /// </summary>
    public Collider thisCol;

    [SerializeField]
    private GameObject ZoomActiveObj;

    [SerializeField]
    private GameObject[] acriveObjs;

    [SerializeField]
    private GameObject[] disableObjs;

    [SerializeField]
    private Vector3 velocity;


    private void Start()
    {
        // A Rigidbody is added when missing, so every action finds one once Start has run.
        if (GetComponent<Rigidbody>() != null)
        {
            thisRig = GetComponent<Rigidbody>();
        }
        else
        {
            thisRig = gameObject.AddComponent<Rigidbody>();
        }

        thisCol = GetComponent<Collider>();

        Singleton<EventMgr>.Instance.AddNormalEvent(this.gameObject);
    }

    private void OnDestroy()
    {
        thisRig = null;
        thisCol = null;

        ZoomActiveObj = null;

        acriveObjs = null;
        disableObjs = null;
    }

    public void ZoomAction()
    {
        if(ZoomActiveObj != null)
        {
            ZoomActiveObj.SetActive(true);
        }
        thisCol.isTrigger = true;
        thisRig.velocity = Vector3.zero;
        if (velocity.Equals(Vector3.zero))
        {
            thisRig.freezeRotation = true;
        }
        else
        {
            thisRig.freezeRotation = true;
        }

        thisRig.useGravity = false;

        gameObject.tag = "SwipeObj";
    }

    public void ZoomActionEnded()
    {
        gameObject.tag = "ZoomHandObj";
        if(ZoomActiveObj != null)
        {
            ZoomActiveObj.SetActive(false);
            // TargetCheck runs after the tag is reset to ZoomHandObj, so a hit within range leaves
            // the tag as Default.
            TargetCheck();
        }
        
        thisRig.useGravity = true;
        thisCol.isTrigger = false;

        thisRig.velocity = velocity;

        if (velocity.Equals(Vector3.zero))
        {
            thisRig.freezeRotation = true;
        }
        else
        {
            thisRig.freezeRotation = false;
        }
    }

    public void SwipeAction()
    {
        gameObject.tag = "ZoomHandObj";
        if (ZoomActiveObj != null)
        {
            ZoomActiveObj.SetActive(false);
            TargetCheck();
        }
        thisRig.useGravity = true;
        thisCol.isTrigger = false;
        transform.parent = null;

        if (velocity.Equals(Vector3.zero))
        {
            thisRig.freezeRotation = true;
        }
        else
        {
            // Here velocity only acts as a switch: any nonzero value sends the object along
            // transform.forward at 8 units per second.
            Vector3 dir = transform.forward * 8.0f;
            thisRig.freezeRotation = false;
            thisRig.velocity = dir;
        }
    }

    public void SwipeAction(Vector3 vel)
    {
        gameObject.tag = "ZoomHandObj";
        if (ZoomActiveObj != null)
        {
            ZoomActiveObj.SetActive(false);
            TargetCheck();
        }

        transform.parent = null;
        thisRig.useGravity = true;
        thisCol.isTrigger = false;

        // The caller's vel sets the motion; the serialized velocity only decides whether rotation
        // stays frozen.
        thisRig.velocity = vel;

        if (velocity.Equals(Vector3.zero))
        {
            thisRig.freezeRotation = true;
        }
        else
        {
            thisRig.freezeRotation = false;
        }
    }

    private void TargetCheck()
    {
        float dist = Vector3.Distance(transform.position, ZoomActiveObj.transform.position);
        Debug.Log("Distance : " + dist);

        // Within 3 units the tag becomes Default and the lists are toggled, skipping null entries.
        // acriveObjs go first, so an object in both lists ends hidden. Farther away, nothing
        // changes.
        if (dist <= 3.0f)
        {
            gameObject.tag = "Default";

            if(acriveObjs != null && acriveObjs.Length > 0)
            {
                for(int i = 0; i < acriveObjs.Length; i++)
                {
                    if(acriveObjs[i] != null)
                    {
                        acriveObjs[i].SetActive(true);
                    }
                }
            }

            if(disableObjs != null && disableObjs.Length > 0)
            {
                for(int i = 0; i < disableObjs.Length; i++)
                {
                    if(disableObjs[i] != null)
                    {
                        disableObjs[i].SetActive(false);
                    }
                }
            }
        }
    }
}
