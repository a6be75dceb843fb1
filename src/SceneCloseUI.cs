/*
 * Starts this object's TweenAlpha with the given duration and caches the component on the first
 * call.
 */
using UnityEngine;

public class SceneCloseUI : Singleton_PrefabUI<SceneCloseUI>
{
    private TweenAlpha tweenAlpha;

    public void OpenWindow (float duration)
    {
        if (tweenAlpha == null)
            tweenAlpha = gameObject.GetComponent<TweenAlpha> ();

        tweenAlpha.duration = duration;
        tweenAlpha.enabled = true;
    }
}
