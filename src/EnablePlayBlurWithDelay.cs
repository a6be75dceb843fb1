using UnityEngine;
using System.Collections;

/// <summary>
/// Works like EnablePlayBlur but first waits StartDelayTime seconds in a coroutine. It then calls
/// either PlayBlurNoneDelay (fade times plus min/max range) or PlayBlur (fade-in, hold and fade-out
/// times), and disables itself.
/// </summary>
public class EnablePlayBlurWithDelay : MonoBehaviour
{

    [SerializeField]
    private bool noneDelay = false;
    [SerializeField]
    [Range(0f, 1f)]
    private float minValue;
    [SerializeField]
    [Range(0f, 1f)]
    private float maxValue;
    [SerializeField]
    private float StartDelayTime = 1f;
    [SerializeField]
    private float fadeInTime = 1f;
    [SerializeField]
    private float fadeWaitDelay = 1f;
    [SerializeField]
    private float fadeOutTime = 1f;

    private void OnEnable()
    {
        // Each enable starts a new wait; deactivating the GameObject before the wait ends stops
        // the coroutine and skips the blur.
        StartCoroutine(PlayBlur());
    }

    IEnumerator PlayBlur()
    {
        yield return YieldInstructionCache.WaitForSeconds(StartDelayTime);

        if (noneDelay)
        {
            Singleton<HeroBlurCtrl>.Instance.PlayBlurNoneDelay(fadeInTime, fadeOutTime, minValue, maxValue);
        }
        else
        {
            Singleton<HeroBlurCtrl>.Instance.PlayBlur(fadeInTime, fadeWaitDelay, fadeOutTime);
        }
        enabled = false;
    }
}
