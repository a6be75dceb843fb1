/*
 * When enabled, waits delay seconds, then asks the hero blink controller for playCount blinks and
 * disables itself.
 */
using UnityEngine;
using System.Collections;

public class EnablePlayBlinkWithDelay : MonoBehaviour
{
    [SerializeField]
    private int playCount = 1;
    [SerializeField]
    private float delay = 1f;
    
    /// <summary>
    /// Deactivating the GameObject before the wait ends stops this coroutine, so the blink is
    /// skipped.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(BlinkPlay());
    }
    
    IEnumerator BlinkPlay()
    {
        yield return YieldInstructionCache.WaitForSeconds(delay);
        Singleton<HeroBlinkCtrl>.Instance.PlayBlink(playCount);
        enabled = false;
    }
}
