/*
 * ZoomAction runs its effect only the first time, using bIsAction. ZoomEnded, which may also be
 * called on its own, enables the Animator and disables this object's collider when it has one.
 */
using DigitalRubyShared;
using UnityEngine;

public class ZoomAnimEvents : BaseEvent
{
    

    [SerializeField]
    private Animator anim;

    private Collider thisCol = null;



    private void Start()
    {
        Init();

        thisCol = GetComponent<Collider>();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        anim = null;
        thisCol = null;
    }

    public void ZoomAction()
    {
        if (bIsAction) return;
        bIsAction = true;

        ZoomEnded();
    }

    public void ZoomEnded()
    {
        anim.enabled = true;

        if(thisCol != null)
        {
            thisCol.enabled = false;
        }
    }
}
