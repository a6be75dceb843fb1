/*
 * A swipe target. Start tags the object "SwipeObj" and caches its collider. The first SwipeAction
 * turns on the animator and disables the collider; later calls return early because bIsAction
 * stays true.
 */
using UnityEngine;

public class SwipeAnimEvents : BaseEvent {

    [SerializeField]
    Animator anim;

    // Use this for initialization
    void Start () {
        Init();
        this.ThisCol = GetComponent<Collider>();
        this.gameObject.tag = "SwipeObj";
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        anim = null;
    }

    public void SwipeAction()
    {
        if (this.bIsAction)
        {

            return;
        }

        Debug.Log ("SwipeAction");

        this.bIsAction = true;
        SwipeEnded();
    }

    public void SwipeEnded()
    {
        anim.enabled = true;

        if(ThisCol != null)
        {
            ThisCol.enabled = false;
        }
    }
}
