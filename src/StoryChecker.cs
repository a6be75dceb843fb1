/*
 * Starts child StorySoundPlayer components on one shared clock: Start collects the direct children
 * that carry one and resets the timer, and each Update calls PlaySound on every player whose Delay
 * has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryChecker : MonoBehaviour
{
    public List<StorySoundPlayer> storySoundPlayers;

    private float CurrentTime = 0.0f;

    
    private void Start()
    {
        if (transform.childCount <= 0)
            return;    

        storySoundPlayers = new List<StorySoundPlayer>();

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<StorySoundPlayer>() == null)
                continue;

            storySoundPlayers.Add(transform.GetChild(i).GetComponent<StorySoundPlayer>());
        }

        CurrentTime = 0.0f;
    }

    private void Update()
    {
        if (storySoundPlayers == null || storySoundPlayers.Count <= 0)
            return;

        CurrentTime += Time.deltaTime;

        for(int i = 0; i < storySoundPlayers.Count; i++)
        {
            if (storySoundPlayers[i].bIsPlaying)
                continue;

            // Delay counts from Start, e.g. Delay 3 fires on the first frame at 3 s or later; the
            // call repeats each frame while bIsPlaying stays false.
            if (storySoundPlayers[i].Delay <= CurrentTime)
            {
                storySoundPlayers[i].PlaySound();
            }
        }
    }



}
