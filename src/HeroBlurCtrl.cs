using System.Collections;
using UnityEngine;

/// <summary>
/// The blur of the hero's camera; its strength fades on the frame clock.
/// </summary>
public class HeroBlurCtrl : Singleton<HeroBlurCtrl>
{
    [SerializeField]
    private SuperBlur.SuperBlur superBlur;

    protected override void Awake()
    {
        base.Awake();
        if (superBlur == null)
            superBlur = GetComponent<SuperBlur.SuperBlur>();
    }

    public void SetBlur(bool enable)
    {
        StopAllCoroutines();
        superBlur.enabled = enable;
    }

    public void SetBlur(float interpolation, int iterations, bool enable)
    {
        StopAllCoroutines();
        superBlur.interpolation = interpolation;
        superBlur.iterations = iterations;
        superBlur.enabled = enable;
    }

    /// <summary>Turns the blur on and raises it to full over fadeIn.</summary>
    public void PlayBlur(float fadeIn)
    {
        StopAllCoroutines();
        superBlur.enabled = true;
        StartCoroutine(FadeBlur(0f, 1f, fadeIn));
    }

    /// <summary>Raises the blur to full over fadeIn, holds it for wait, and lowers it off over fadeOut.</summary>
    public void PlayBlur(float fadeIn, float wait, float fadeOut)
    {
        StopAllCoroutines();
        superBlur.enabled = true;
        StartCoroutine(BlurInOut(0f, 1f, fadeIn, wait, fadeOut));
    }

    /// <summary>Raises the blur from min to max over fadeIn and lowers it back over fadeOut at once.</summary>
    public void PlayBlurNoneDelay(float fadeIn, float fadeOut, float min, float max)
    {
        StopAllCoroutines();
        superBlur.enabled = true;
        StartCoroutine(BlurInOut(min, max, fadeIn, 0f, fadeOut));
    }

    /// <summary>
    /// Fades the blur in to a random strength between minVal and maxVal, then moves to a new one
    /// after each random interval, until another blur call.
    /// </summary>
    public void PlayBlurAny(float fadeIn, float minVal, float maxVal, float minInterval, float maxInterval)
    {
        StopAllCoroutines();
        superBlur.enabled = true;
        StartCoroutine(BlurAny(fadeIn, minVal, maxVal, minInterval, maxInterval));
    }

    /// <summary>Lowers the blur to nothing over time and turns it off.</summary>
    public void BlurFadeOut(float time)
    {
        StopAllCoroutines();
        StartCoroutine(FadeBlur(superBlur.interpolation, 0f, time));
    }

    private IEnumerator BlurInOut(float min, float max, float fadeIn, float wait, float fadeOut)
    {
        yield return StartCoroutine(FadeBlur(min, max, fadeIn));
        yield return YieldInstructionCache.WaitForSeconds(wait);
        yield return StartCoroutine(FadeBlur(max, min, fadeOut));
    }

    private IEnumerator BlurAny(float fadeIn, float minVal, float maxVal, float minInterval, float maxInterval)
    {
        yield return StartCoroutine(FadeBlur(0f, Random.Range(minVal, maxVal), fadeIn));
        while (true)
        {
            float interval = Random.Range(minInterval, maxInterval);
            yield return StartCoroutine(FadeBlur(superBlur.interpolation, Random.Range(minVal, maxVal), interval));
        }
    }

    private IEnumerator FadeBlur(float from, float to, float time)
    {
        float startTime = Time.time;

        while (Time.time - startTime < time)
        {
            superBlur.interpolation = Mathf.Lerp(from, to, (Time.time - startTime) / time);
            yield return null;
        }

        superBlur.interpolation = to;
        if (to <= 0f)
            superBlur.enabled = false;
    }
}
