using UnityEngine;

/// <summary>
/// What one story branch switches: objects and colliders on or off, and animators started.
/// </summary>
[System.Serializable]
public class StoryActiveObjs
{
    public GameObject[] activeObjs;
    public GameObject[] disableObjs;
    public Collider[] activeColliders;
    public Collider[] disableColliders;
    public Animator[] activeAnimators;
}
