/*
 * Drives a colored full-screen overlay for scene fades through four entry points that share one
 * cached texture and sprite. The first OpenWindow runs SetTweenAlpha, which fades in, fades
 * straight back out and closes. The second runs WaitSetTween, which fades in, waits, calls
 * waitDel, fades out and closes. SetFadeIn fades in and leaves the popup open at full alpha, while
 * SetFadeOut starts opaque, fades out and closes. Each entry point stops all running coroutines
 * first, so the newest call wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpUITweenAlphaNoneDelay : Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>
{
    private bool bIsInit;

    private UITexture uiTexture;
    private UISprite uiSprite;

    /// <summary>
    /// Callback slot shared by SetFadeIn and SetFadeOut. It runs once at the end of StartFadeIn or
    /// StartFadeOut and is then cleared, so a stored callback can also fire inside WaitSetTween.
    /// </summary>
    private DefaultDelegate inDel;

    protected override void Awake ()
    {
        Init ();
    }

    void Start ()
    {
        Init ();
    }

    /// <summary>
    /// Caches the first UITexture and UISprite on this object or below and sets them transparent;
    /// either may be null.
    /// </summary>
    public override void Init ()
    {
        if (bIsInit)
            return;

        bIsInit = true;
        
        uiTexture = null;
        uiSprite = null;

        if (transform.GetComponentInChildren<UITexture> () != null)
        {
            uiTexture = transform.GetComponentInChildren<UITexture> ();
            uiTexture.alpha = 0f;
        }

        if (transform.GetComponentInChildren<UISprite> () != null)
        {
            uiSprite = transform.GetComponentInChildren<UISprite> ();
            uiSprite.alpha = 0f;
        }
    }

    public void OpenWindow (Color c, float fadeInTime, float fadeOutTime)
    {
        base.OpenWindow (null);

        if (uiTexture != null)
        {
            uiTexture.alpha = 0f;
            uiTexture.color = c;
        }

        if (uiSprite != null)
        {
            uiSprite.alpha = 0f;
            uiSprite.color = c;
        }

        StopAllCoroutines ();
        StartCoroutine (SetTweenAlpha (fadeInTime, fadeOutTime));
    }

    /// <summary>
    /// Only this overload passes resultDel to base.OpenWindow; the other entry points pass null.
    /// </summary>
    public void OpenWindow (Color c, float fadeInTime, float fadeOutTime, float waitDelay, DefaultDelegate waitDel = null, ResultDelegate resultDel = null)
    {
        base.OpenWindow (resultDel);

        if (uiTexture != null)
        {
            uiTexture.alpha = 0f;
            uiTexture.color = c;
        }

        if (uiSprite != null)
        {
            uiSprite.alpha = 0f;
            uiSprite.color = c;
        }

        StopAllCoroutines ();
        StartCoroutine (WaitSetTween (c, fadeInTime, fadeOutTime, waitDelay, waitDel));
    }

    /// <summary>
    /// Runs the steps in order by yielding on each nested coroutine: fade in, hold for waitDelay
    /// seconds of real time, call waitDel, then fade out, after which StartFadeOut closes the
    /// popup. Example: fadeInTime 0.5, waitDelay 2 and fadeOutTime 1 give 3.5 s from open to close.
    /// </summary>
    private IEnumerator WaitSetTween (Color c, float fadeInTime, float fadeOutTime, float waitDelay, DefaultDelegate waitDel = null)
    {
        yield return StartCoroutine (StartFadeIn (fadeInTime));

        yield return new WaitForSecondsRealtime (waitDelay);

        if (waitDel != null)
        {
            waitDel ();
            waitDel = null;
        }

        yield return StartCoroutine (StartFadeOut (fadeOutTime));
    }

    /// <summary>
    /// Unlike PopUpUITweenAlpha, there is no hold and no fixed one-second fade: the fade-out lasts
    /// fadeOutTime and starts as soon as the fade-in ends.
    /// </summary>
    private IEnumerator SetTweenAlpha (float fadeInTime, float fadeOutTime)
    {
        float StartTime = RealTime.time;
        float EndTime = StartTime + fadeInTime;
        float clampVal = 0f;

        while (true)
        {
            clampVal = 1f - Mathf.Clamp ((EndTime - RealTime.time) / fadeInTime, 0f, 1f);

            if (uiTexture != null)
                uiTexture.alpha = clampVal;

            if (uiSprite != null)
                uiSprite.alpha = clampVal;

            if (EndTime < RealTime.time)
            {
                if (uiTexture != null)
                    uiTexture.alpha = 1f;

                if (uiSprite != null)
                    uiSprite.alpha = 1f;

                break;
            }

            yield return null;
        }

        StartTime = RealTime.time;
        EndTime = StartTime + fadeOutTime;
        clampVal = 0f;

        while (true)
        {
            // Fade-out alpha is the remaining fraction of fadeOutTime. For 2 s at 0.5 s in, alpha
            // is 1.5/2 = 0.75.
            clampVal = Mathf.Clamp ((EndTime - RealTime.time) / fadeOutTime, 0f, 1f);

            if (uiTexture != null)
                uiTexture.alpha = clampVal;

            if (uiSprite != null)
                uiSprite.alpha = clampVal;

            if (EndTime < RealTime.time)
            {
                if (uiTexture != null)
                    uiTexture.alpha = 0f;

                if (uiSprite != null)
                    uiSprite.alpha = 0f;

                break;
            }

            yield return null;
        }

        CloseWindow ();
    }

    public void SetFadeIn (Color c, float fadeInTime, DefaultDelegate del = null)
    {
        base.OpenWindow (null);

        // A null del keeps whatever inDel already holds, so a callback left unrun by a stopped
        // coroutine fires at the end of this fade instead.
        if (del != null)
            inDel = del;

        if (uiTexture != null)
        {
            uiTexture.color = c;
            uiTexture.alpha = 0f;
        }

        if (uiSprite != null)
        {
            uiSprite.color = c;
            uiSprite.alpha = 0f;
        }

        StopAllCoroutines ();
        StartCoroutine (StartFadeIn (fadeInTime));
    }

    private IEnumerator StartFadeIn (float fadeInTime)
    {
        float StartTime = RealTime.time;
        float EndTime = StartTime + fadeInTime;
        float clampVal = 0f;

        while (true)
        {
            clampVal = 1f - Mathf.Clamp ((EndTime - RealTime.time) / fadeInTime, 0f, 1f);

            if (uiTexture != null)
                uiTexture.alpha = clampVal;

            if (uiSprite != null)
                uiSprite.alpha = clampVal;

            if (EndTime < RealTime.time)
            {
                if (uiTexture != null)
                    uiTexture.alpha = 1f;

                if (uiSprite != null)
                    uiSprite.alpha = 1f;

                break;
            }

            yield return null;
        }

        // The callback runs after alpha reaches 1. This coroutine does not close the popup, so the
        // overlay stays open until something fades it out.
        if (inDel != null)
        {
            inDel ();
            inDel = null;
        }
    }

    public void SetFadeOut (Color c, float fadeOutTime, DefaultDelegate del = null)
    {
        base.OpenWindow (null);

        if (del != null)
            inDel = del;

        if (uiTexture != null)
        {
            uiTexture.color = c;
            // Starts fully opaque so the fade runs from 1 down to 0.
            uiTexture.alpha = 1f;
        }

        if (uiSprite != null)
        {
            uiSprite.color = c;
            uiSprite.alpha = 1f;
        }

        StopAllCoroutines ();
        StartCoroutine (StartFadeOut (fadeOutTime));
    }

    private IEnumerator StartFadeOut (float fadeOutTime)
    {
        float StartTime = RealTime.time;
        float EndTime = StartTime + fadeOutTime;
        float clampVal = 0f;

        while (true)
        {
            clampVal = Mathf.Clamp ((EndTime - RealTime.time) / fadeOutTime, 0f, 1f);

            if (uiTexture != null)
                uiTexture.alpha = clampVal;

            if (uiSprite != null)
                uiSprite.alpha = clampVal;

            if (EndTime < RealTime.time)
            {
                if (uiTexture != null)
                    uiTexture.alpha = 0f;

                if (uiSprite != null)
                    uiSprite.alpha = 0f;

                break;
            }

            yield return null;
        }

        // The callback runs before CloseWindow, while the popup is still open with alpha 0.
        if (inDel != null)
        {
            inDel ();
            inDel = null;
        }

        CloseWindow ();
    }
}
