/*
 * Holds and releases an object for certain story chapters only. ZoomAction and ZoomActionEnded
 * make the same rigidbody, trigger and tag changes as ZoomHandEvent; the two swipe releases set
 * speed differently. Start registers with EventMgr only when UserInfo's NextChapterObjName equals
 * firstSceneName or secondSceneName. On a release within 3 units of ZoomActiveObj, TargetCheck
 * picks firstStoryObjs or secondStoryObjs by the second-story flag and applies that set's object
 * and collider toggles.
 */
using System;
using UnityEngine;

public class ZoomHandEventWithStoryCheck : MonoBehaviour
{
    private Rigidbody thisRig;

    public Collider thisCol;

    [SerializeField]
    private GameObject ZoomActiveObj;

    [SerializeField]
    private string firstSceneName;

    [SerializeField]
    private string secondSceneName;

    [SerializeField]
    private StoryActiveObjs firstStoryObjs;

    [SerializeField]
    private StoryActiveObjs secondStoryObjs;

    /// <summary>
    /// Set chosen by the latest in-range TargetCheck; it is read only inside TargetCheck, right
    /// after being set.
    /// </summary>
    private StoryActiveObjs storyObjs;


    [SerializeField]
    private Vector3 velocity;


    private void Start()
    {
        if (GetComponent<Rigidbody>() != null)
        {
            thisRig = GetComponent<Rigidbody>();
        }
        else
        {
            thisRig = gameObject.AddComponent<Rigidbody>();
        }

        thisCol = GetComponent<Collider>();

        // Equals makes both matches exact and case-sensitive, and NextChapterObjName must not be
        // null here.
        if (Singleton<UserInfo>.Instance.NextChapterObjName.Equals(firstSceneName) || Singleton<UserInfo>.Instance.NextChapterObjName.Equals(secondSceneName))
        {
            Singleton<EventMgr>.Instance.AddNormalEvent(this.gameObject);
        }
        else
        {
            // Unregistered objects go to layer 1, Unity's built-in TransparentFX layer, with the
            // Default tag.
            this.gameObject.layer = 1;
            gameObject.tag = "Default";
        }
    }

    private void OnDestroy()
    {
        thisRig = null;
        thisCol = null;

        ZoomActiveObj = null;

        //First
        firstStoryObjs.activeAnimators = null;
        firstStoryObjs.activeColliders = null;
        firstStoryObjs.activeObjs = null;
        firstStoryObjs.disableColliders = null;
        firstStoryObjs.disableObjs = null;

        //Second
        secondStoryObjs.activeAnimators = null;
        secondStoryObjs.activeColliders = null;
        secondStoryObjs.activeObjs = null;
        secondStoryObjs.disableColliders = null;
        secondStoryObjs.disableObjs = null;
    }

    public void ZoomAction()
    {
        if (ZoomActiveObj != null)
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
        if (ZoomActiveObj != null)
        {
            ZoomActiveObj.SetActive(false);
            TargetCheck();
        }
        
        thisRig.useGravity = true;
        thisCol.isTrigger = false;

        // Uses the full serialized velocity vector, whereas the parameterless SwipeAction reads
        // only its z.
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

        Debug.Log("SwipeAction");


        transform.parent = null;
        // After unparenting, localScale is the world scale, so this sets the object to unit size
        // whatever scale it had under its parent.
        transform.localScale = Vector3.one;
        thisRig.useGravity = true;
        thisCol.isTrigger = false;

        // Only velocity.z is used, as a speed along transform.forward: velocity (0,0,5) sends the
        // object forward at 5 units per second, and x and y are ignored.
        thisRig.velocity = transform.forward * velocity.z;
        

        if (velocity.Equals(Vector3.zero))
        {
            thisRig.freezeRotation = true;
        }
        else
        {
            
            thisRig.freezeRotation = false;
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

        Debug.Log("SwipeAction(Vector3 vel)");
        transform.parent = null;
        // With no parent, identity local rotation means the object is aligned to world axes.
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        thisRig.useGravity = true;
        thisCol.isTrigger = false;

        // VelocityChange adds vel to the current velocity regardless of mass; freezeRotation is
        // not touched, so it keeps whatever the last action set.
        thisRig.AddForce(vel, ForceMode.VelocityChange);

        
    }

    private void TargetCheck()
    {
        // ZoomActiveObj must be set; every caller checks it for null before calling.
        float dist = Vector3.Distance(transform.position, ZoomActiveObj.transform.position);
        
        if (dist <= 3.0f)
        {
            gameObject.tag = "Default";

            // A false flag picks the first set and a true flag the second; the choice is made at
            // the moment of the hit, not at Start.
            if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())    //  1차
            {
                storyObjs = firstStoryObjs;
                
            }
            else //  2차
            {
                storyObjs = secondStoryObjs;
            }
    

            // Order is objects shown, colliders enabled, colliders disabled, objects hidden, so a
            // collider in both lists ends disabled and an object in both ends hidden.
            if(storyObjs.activeObjs != null && storyObjs.activeObjs.Length > 0)
            {
                for(int i = 0; i < storyObjs.activeObjs.Length; i++)
                {
                    if(storyObjs.activeObjs[i] != null)
                    {
                        storyObjs.activeObjs[i].SetActive(true);
                    }
                }
            }

            if(storyObjs.activeColliders != null && storyObjs.activeColliders.Length > 0)
            {
                for(int i = 0; i < storyObjs.activeColliders.Length; i++)
                {
                    if(storyObjs.activeColliders[i] != null)
                    {
                        storyObjs.activeColliders[i].enabled = true;
                    }
                }
            }

            if(storyObjs.disableColliders != null && storyObjs.disableColliders.Length > 0)
            {
                for(int i = 0; i < storyObjs.disableColliders.Length; i++)
                {
                    if(storyObjs.disableColliders[i] != null)
                    {
                        storyObjs.disableColliders[i].enabled = false;
                    }
                }
            }


            if(storyObjs.disableObjs != null && storyObjs.disableObjs.Length > 0)
            {
                for(int i = 0; i < storyObjs.disableObjs.Length; i++)
                {
                    if(storyObjs.disableObjs[i] != null)
                    {
                        storyObjs.disableObjs[i].SetActive(false);
                    }
                }
            }
        }
    }
}
