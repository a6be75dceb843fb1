/*
 * On start, waits one frame and then startDelay seconds if that is positive. It then either
 * switches PostEffectController's blink and blur off or applies interpolation and downsample to
 * it.
 */
using UnityEngine;
using System.Collections;

public class PostEffectBulrWithDelay : MonoBehaviour
{
    [SerializeField]
    private float startDelay;

    [SerializeField]
    private bool postEffectOff;

    [Range (0f, 1f)]
    public float interpolation = 1;
    [Range (0, 4)]
    public int downsample = 1;

    private IEnumerator Start ()
    {
        yield return null;

        if (startDelay > 0f)
            yield return YieldInstructionCache.WaitForSeconds (startDelay);

        if (postEffectOff)
        {
            Singleton<PostEffectController>.Instance.SetBlinkAndBlur (false);
            yield break;
        }

        Singleton<PostEffectController>.Instance.SetBlinkAndBlur (this.interpolation, this.downsample);
    }
}
