using System.Collections;
using UnityEngine;

/// <summary>
/// Reports its UI animation as playing from the moment the object is shown until aniTime has
/// passed.
/// </summary>
public class AnimEndedChecker : MonoBehaviour
{
    [SerializeField]
    private float aniTime = 1f;

    public bool bIsPlaying { get; private set; }

    private void OnEnable()
    {
        bIsPlaying = true;
        StartCoroutine(AniEnded());
    }

    private IEnumerator AniEnded()
    {
        yield return YieldInstructionCache.WaitForSeconds(aniTime);
        bIsPlaying = false;
    }
}
