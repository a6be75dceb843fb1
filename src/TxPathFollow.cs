/*
 * Hands the serialized curve and followSpeed to TxMeshRotationRemove.StartPathFollowing. Awake
 * runs before the first OnEnable, so the trigger setup and its fallback are settled before either
 * entry point reads the flags. Both entry points check in the same order: playOnce, then a missing
 * curve, then their mode flag.
 */
using System;
using UnityEngine;
using DigitalRubyShared;

/// <summary>
/// Starts the text's path move on the shared TxMeshRotationRemove singleton, at most once per
/// component instance, either when enabled or when the hero enters the trigger.
/// </summary>
public class TxPathFollow : MonoBehaviour
{


    [SerializeField]
    private BezierCurve curve;

    [SerializeField]
    private float followSpeed;

    [SerializeField]
    private bool bIsPlayOnAwake = false;

    [SerializeField]
    private bool bIsPlayOnTrigger = false;

    private bool playOnce = false;


    private void Awake()
    {
        // OnTriggerEnter needs a collider on this object, so an existing one is switched to a
        // trigger here.
        if (bIsPlayOnTrigger)
        {
            if (gameObject.GetComponent<Collider>() != null)
            {
                gameObject.GetComponent<Collider>().isTrigger = true;
            }
            else
            {
                // Without a collider, trigger mode is switched off for good; play-on-awake still
                // works.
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

        // A missing curve returns without setting playOnce, so a later enable or entry can still
        // start the move.
        if(curve == null)
        {
            return;
        }

        if (bIsPlayOnAwake)
        {
            Singleton<TxMeshRotationRemove>.Instance.StartPathFollowing(curve, followSpeed);

            playOnce = true;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if(playOnce == true)
        {
            return;
        }

        if (curve == null)
        {
            return;
        }

        if (bIsPlayOnTrigger)
        {
            if (col.tag.Equals("hero") || col.tag.Equals("Hero"))
            {
                Singleton<TxMeshRotationRemove>.Instance.StartPathFollowing(curve, followSpeed);

                playOnce = true;
            }
        }
    }


}
