using System;
using UnityEngine;
using DigitalRubyShared;

/// <summary>
/// Same once-only start rules as TxPathFollow, but asks the singleton to scatter the text over
/// DelayTime instead of a path move.
/// </summary>
public class TxRotationRemove : MonoBehaviour
{
    

    [SerializeField]
    private float DelayTime;

    [SerializeField]
    private bool bIsPlayOnAwake = false;

    [SerializeField]
    private bool bIsPlayOnTrigger = false;

    private bool playOnce = false;


    private void Awake()
    {
        if (bIsPlayOnTrigger)
        {
            if (gameObject.GetComponent<Collider>() != null)
            {
                gameObject.GetComponent<Collider>().isTrigger = true;
            }
            else
            {
                bIsPlayOnTrigger = false;

                Debug.LogError("Object Name : " + gameObject.name + " / Collider is NULL");
            }
        }
    }

    private void OnEnable()
    {
        if (playOnce == true)
        {
            return;
        }

        if (bIsPlayOnAwake)
        {
            Singleton<TxMeshRotationRemove>.Instance.SetRotationRemove(DelayTime);

            playOnce = true;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (playOnce == true)
        {
            return;
        }

        if (bIsPlayOnTrigger)
        {
            // Only a collider tagged "hero" or "Hero" fires the scatter; playOnce then blocks every
            // later entry.
            if (col.tag.Equals("hero") || col.tag.Equals("Hero"))
            {
                Singleton<TxMeshRotationRemove>.Instance.SetRotationRemove(DelayTime);

                playOnce = true;
            }
        }
    }


}
