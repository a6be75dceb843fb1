using UnityEngine;

/// <summary>
/// The hero's eyes: blinks on the camera's BlinkEffect, a given number of times or at random.
/// </summary>
public class HeroBlinkCtrl : Singleton<HeroBlinkCtrl>
{
    [SerializeField]
    private PostProcess.BlinkEffect blinkEffect;

    private int blinkCount;

    protected override void Awake()
    {
        base.Awake();
        if (blinkEffect == null)
            blinkEffect = GetComponent<PostProcess.BlinkEffect>();
    }

    public void PlayBlink(int count)
    {
        blinkCount = count;
        blinkEffect.enabled = true;
        blinkEffect.Blink(BlinkEnded, null);
    }

    /// <summary>One to three blinks.</summary>
    public void PlayBlinkAny()
    {
        PlayBlink(Random.Range(1, 4));
    }

    private void BlinkEnded()
    {
        blinkCount--;
        if (blinkCount > 0)
            blinkEffect.Blink(BlinkEnded, null);
        else
            blinkEffect.enabled = false;
    }
}
