using System.Collections;
using UnityEngine;

/// <summary>
/// The subtitle window: shows a text at the bottom or the centre of the screen, fades it in over
/// fadeTime, keeps it for showTime, fades it out again and then calls onClosed.
/// </summary>
public class UISubController : Singleton_PrefabUI<UISubController>
{
    [SerializeField]
    private UILabel bottomLabel;
    [SerializeField]
    private UILabel centerLabel;

    private Coroutine[] subRoutines = new Coroutine[2];
    private DefaultDelegate[] closedDels = new DefaultDelegate[2];

    /// <summary>
    /// Called only so that the window is looked up before the first subtitle.
    /// </summary>
    public void Dummy()
    {
    }

    public void OpenWindow(SubType type, string text, float fadeTime, float showTime, int fontSize = 30, DefaultDelegate onClosed = null)
    {
        base.OpenWindow();

        UILabel label = GetLabel(type);
        label.text = text;
        label.fontSize = fontSize;
        label.alpha = 0f;
        label.gameObject.SetActive(true);
        Play(type, ShowSub(type, label, fadeTime, showTime), onClosed);
    }

    /// <summary>
    /// A narration line's subtitle: fades in and stays until CloseSubWindow ends it.
    /// </summary>
    public void OpenWindow(SubType type, string text, float fadeTime, int fontSize)
    {
        OpenWindow(type, text, fadeTime, Mathf.Infinity, fontSize);
    }

    /// <summary>
    /// Fades the subtitle of this type out over delay seconds, ending the one being shown.
    /// </summary>
    public void CloseSubWindow(float delay, SubType type)
    {
        UILabel label = GetLabel(type);
        if (!label.gameObject.activeSelf)
        {
            return;
        }
        Play(type, HideSub(label, delay), null);
    }

    private UILabel GetLabel(SubType type)
    {
        return type == SubType.sub_Center ? centerLabel : bottomLabel;
    }

    /// <summary>
    /// A subtitle that another replaces or closes early is closed too: its onClosed runs first.
    /// </summary>
    private void Play(SubType type, IEnumerator routine, DefaultDelegate onClosed)
    {
        if (subRoutines[(int)type] != null)
        {
            StopCoroutine(subRoutines[(int)type]);
        }
        Closed(type);
        closedDels[(int)type] = onClosed;
        subRoutines[(int)type] = StartCoroutine(routine);
    }

    private void Closed(SubType type)
    {
        DefaultDelegate onClosed = closedDels[(int)type];
        closedDels[(int)type] = null;
        if (onClosed != null)
        {
            onClosed();
        }
    }

    private IEnumerator ShowSub(SubType type, UILabel label, float fadeTime, float showTime)
    {
        float startTime = Time.time;
        float endTime = startTime + fadeTime + showTime + fadeTime;
        while (Time.time < endTime)
        {
            // Rises over the first fadeTime and falls over the last.
            label.alpha = Mathf.Min(FadeRatio(Time.time - startTime, fadeTime), FadeRatio(endTime - Time.time, fadeTime));
            yield return null;
        }
        label.gameObject.SetActive(false);
        Closed(type);
    }

    private IEnumerator HideSub(UILabel label, float fadeTime)
    {
        float from = label.alpha;
        float startTime = Time.time;
        while (Time.time - startTime < fadeTime)
        {
            label.alpha = from * (1f - FadeRatio(Time.time - startTime, fadeTime));
            yield return null;
        }
        label.gameObject.SetActive(false);
    }

    private static float FadeRatio(float time, float fadeTime)
    {
        return fadeTime > 0f ? Mathf.Clamp01(time / fadeTime) : 1f;
    }
}
