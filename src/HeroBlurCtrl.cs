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
        superBlur.enabled = enable;
    }

    /// <summary>Turns the blur on and raises it to full over fadeIn.</summary>
    public void PlayBlur(float fadeIn)
    {
        StopAllCoroutines();
        superBlur.enabled = true;
        StartCoroutine(FadeBlur(0f, 1f, fadeIn));
    }

    /// <summary>Lowers the blur to nothing over time and turns it off.</summary>
    public void BlurFadeOut(float time)
    {
        StopAllCoroutines();
        StartCoroutine(FadeBlur(superBlur.interpolation, 0f, time));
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
