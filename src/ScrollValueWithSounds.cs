/*
 * Plays a sound when the menu scroll view settles, choosing the clip by the name of the centered
 * child. It then passes that name to ScrollChangeDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollValueWithSounds : MonoBehaviour
{
    private bool bIsInit;
    private AudioSource audioSource;
    public List<SoundWithLanguage> clips;

    private UIPanel scPanel;
    public int scrollCount;

    private SpringPanel sp;
    private UIScrollView scv;

    public DefaultStrDelegate ScrollChangeDelegate;

    private void Awake ()
    {
        Init ();
    }

    private void Start ()
    {
        Init ();
    }

    /// <summary>
    /// Awake and Start both call this. The guard keeps onStoppedMoving from getting ScrollEndedFun
    /// twice and stops a second AudioSource from being added.
    /// </summary>
    private void Init ()
    {
        if (bIsInit)
            return;

        bIsInit = true;
        
        scv = GetComponent<UIScrollView> ();
        scv.onStoppedMoving += ScrollEndedFun;

        audioSource = gameObject.AddComponent<AudioSource> ();
    }

    private void OnEnable ()
    {
        if (!bIsInit)
            return;
    }

    public void ScrollEndedFun ()
    {
        // The scroll view's centerOnChild must have a centered object when movement stops.
        var curValue = scv.centerOnChild.centeredObject.name;

        // Without clips nothing plays, but the child is still reported.
        if (clips == null || clips.Count <= 0)
        {
            if (ScrollChangeDelegate != null)
                ScrollChangeDelegate (curValue);
            return;
        }

        // Names map to clip slots 0 to 3, so clips needs four entries once Options can be reached.
        // Any other name plays nothing but is still reported.
        switch (curValue)
        {
            case "NewGame":
                audioSource.PlayOneShot (clips[ 0 ].GetAudioClip ());
                break;

            case "ContinueGame":
                audioSource.PlayOneShot (clips[ 1 ].GetAudioClip ());
                break;

            case "SkillSetting":
                audioSource.PlayOneShot (clips[ 2 ].GetAudioClip ());
                break;

            case "Options":
                audioSource.PlayOneShot (clips[ 3 ].GetAudioClip ());
                break;
        }

        if (ScrollChangeDelegate != null)
            ScrollChangeDelegate (curValue);
    }

    public void ScrollViewValueCheck ()
    {

    }
}
