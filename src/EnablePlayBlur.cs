/*
 * Starts one hero blur effect when enabled and then disables itself. With noneDelay it calls
 * PlayBlurNoneDelay with the fade times and the min/max range; otherwise it calls PlayBlur with
 * the fade-in, hold and fade-out times.
 */
using UnityEngine;

public class EnablePlayBlur : MonoBehaviour {

	[SerializeField]
    private bool noneDelay = false;
    /// <summary>
    /// minValue and maxValue are passed only in the noneDelay case, and fadeWaitDelay only in the
    /// other case.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    private float minValue;
    [SerializeField]
    [Range(0f, 1f)]
    private float maxValue;
    [SerializeField]
    private float fadeInTime = 1f;
    [SerializeField]
    private float fadeWaitDelay= 1f;
    [SerializeField]
    private float fadeOutTime = 1f;
    
    private void OnEnable()
    {
        if(noneDelay)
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
