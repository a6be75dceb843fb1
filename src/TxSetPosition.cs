/*
 * Singleton mapping each child transform to the TxPosition member with the child's exact name.
 * bIsInit lets only the first of the Awake and Start calls to Init build the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TxSetPosition : Singleton<TxSetPosition>
{

    private bool bIsInit = false;

    private Dictionary<TxPosition, Transform> dicTxPositions;



    protected override void Awake()
    {
        Init();
    }

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        if (bIsInit) return;
        bIsInit = true;

        if (dicTxPositions == null) dicTxPositions = new Dictionary<TxPosition, Transform>();

        if (transform.childCount <= 0) return;

        for(int i = 0; i < transform.childCount; i++)
        {
            // Enum.Parse throws on a child name that is no TxPosition member, and Add throws when
            // two children share a name.
            TxPosition txPosition = (TxPosition)Enum.Parse(typeof(TxPosition), transform.GetChild(i).name);

            dicTxPositions.Add(txPosition, transform.GetChild(i));
        }
    }

    public Transform GetTxPosition(TxPosition inType)
    {
        return dicTxPositions[inType];
    }


}
