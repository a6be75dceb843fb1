/*
 * Locks interaction when enabled: the collider is disabled and touchScreen hidden for the summed
 * lengths of the listed clips, and then both come back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReStartSoundPlay : MonoBehaviour
{
    public Collider thisCol;

    [SerializeField]
    private List<SoundWithLanguage> playAudio;

    [SerializeField]
    private AudioClip actionClip;

    [SerializeField]
    private GameObject touchScreen;

    private void OnEnable ()
    {
        if (thisCol == null)
        {
            thisCol = GetComponent<Collider> ();
        }

        thisCol.enabled = false;

        if (touchScreen != null)
            touchScreen.SetActive (false);

        if (playAudio != null && playAudio.Count > 0)
        {
            StartCoroutine (ObjSoundsPlay ());
        }
        else
        {
            // No clips to wait out: the lock ends at once.
            if (touchScreen != null)
                touchScreen.SetActive (true);

            thisCol.enabled = true;
        }
    }

    /// <summary>
    /// Waits out each clip's length in turn without playing anything here, so clips of 2 s and 1.5
    /// s unlock after 3.5 s. The final wait on actionClip starts after the unlock, and nothing
    /// follows it.
    /// </summary>
    private IEnumerator ObjSoundsPlay ()
    {
        for (int i = 0; i < playAudio.Count; i++)
        {
            yield return YieldInstructionCache.WaitForSeconds (playAudio[ i ].GetAudioClip ().length);
        }

        if (touchScreen != null)
            touchScreen.SetActive (true);

        if (thisCol != null)
        {
            thisCol.enabled = true;
        }

        yield return YieldInstructionCache.WaitForSeconds (actionClip.length);
    }
}
