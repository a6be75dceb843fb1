/*
 * Defines a serializable record that groups a target Transform with a delay value, two audio clip
 * lists and an audio source, so each entry can be edited in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;

[System.Serializable]
public class TargetCl
{
    [SerializeField]
    public Transform tarTrans;
    [SerializeField]
    public float delay;
    [SerializeField]
    public List<AudioClip> delayAudios;
    [SerializeField]
    public AudioSource customAudio;
    [SerializeField]
    public List<AudioClip> customDelayAudios;

}

public class MoveAICtrl : MonoBehaviour
{

    private void OnEnable()
    {

    }

}
