/*
 * Fades a colored full-screen image in, holds it, fades it out over one second and closes the
 * popup. OpenWindow tints the cached texture and sprite, sets them transparent and restarts
 * SetTweenAlpha. A second call during a fade therefore starts over from transparent with the new
 * color. Timing uses NGUI's RealTime, which does not follow Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class PopUpUITweenAlpha : Singleton_PrefabUI<PopUpUITweenAlpha>
{
    private bool bIsInit;

    private UITexture uiTexture;
    private UISprite uiSprite;

    protected override void Awake ()
    {
        Init ();
    }

    void Start ()
    {
        Init ();
    }

    /// <summary>
    /// Caches the first UITexture and the first UISprite found on this object or its children and
    /// makes them transparent. Either may be absent, and every later use checks for null.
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
    /// Fade-in alpha is 1 minus the remaining fraction of fadeInTime. For fadeInTime 2 at 0.5 s in,
    /// alpha is 1 - 1.5/2 = 0.25.
    /// </summary>
    private IEnumerator SetTweenAlpha (float fadeInTime, float fadeOutTime)
    {
        Debug.Log ("SetTweenAlpha");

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

        // fadeOutTime covers the hold plus a fixed one-second fade. For fadeOutTime 3 the image
        // holds for 2 s and then fades for 1 s. Any value under 1 is replaced by 2, which gives a
        // 1 s hold.
        if (fadeOutTime < 1f)
            fadeOutTime = 2f;

        yield return new WaitForSecondsRealtime (fadeOutTime - 1f);

        StartTime = RealTime.time;
        EndTime = StartTime + 1f;
        clampVal = 0f;

        while (true)
        {
            clampVal = Mathf.Clamp ((EndTime - RealTime.time) / 1f, 0f, 1f);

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

        // Runs once the image is fully transparent.
        CloseWindow ();
    }
}
