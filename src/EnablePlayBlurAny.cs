/*
 * Starts the hero blur controller's PlayBlurAny with a fade-in time, a strength range and an
 * interval range. It runs at once when delay is zero or less, otherwise after delay seconds, and
 * then the component disables itself.
 */
using UnityEngine;
using System.Collections;

public class EnablePlayBlurAny : MonoBehaviour {

    [Tooltip("Delay가 0이면 바로실행")]
    [SerializeField]
    private float delay = 1f;

    [SerializeField]
    private float fadeInTime = 1f;

    [SerializeField]
    [Range(0f, 1f)]
    private float minVal = 0.3f;

    [SerializeField]
    [Range(0f, 1f)]
    private float maxVal = 1f;

    /// <summary>
    /// minInterVal and maxInterVal are passed straight through as an interval range beside minVal
    /// and maxVal; this component does not check that min is below max.
    /// </summary>
    [SerializeField]
    private float minInterVal = 1f;

    [SerializeField]
    private float maxInterVal = 2f;

    private void OnEnable()
    {
        // The zero check starts the blur in the same frame the component is enabled, without a
        // coroutine or wait.
        if(delay <=0f)
        {
            Singleton<HeroBlurCtrl>.Instance.PlayBlurAny(fadeInTime, minVal, maxVal, minInterVal, maxInterVal);
            enabled = false;
        }
        else
        {
            StartCoroutine(PlayBlurAny());
        }
    }

    IEnumerator PlayBlurAny()
    {
        yield return YieldInstructionCache.WaitForSeconds(delay);

        Singleton<HeroBlurCtrl>.Instance.PlayBlurAny(fadeInTime, minVal, maxVal, minInterVal, maxInterVal);
        enabled = false;
    }
}
