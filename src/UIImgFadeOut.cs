using System.Collections;
using UnityEngine;

/// <summary>
/// A hint image beside a subtitle: DisableSprite fades its sprite out and hides it.
/// </summary>
public class UIImgFadeOut : MonoBehaviour
{
    [SerializeField]
    private float fadeTime = 0.5f;

    public void DisableSprite()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        UIRect sprite = GetComponent<UIRect>();
        float startTime = Time.time;

        while (Time.time - startTime < fadeTime)
        {
            sprite.alpha = 1f - (Time.time - startTime) / fadeTime;
            yield return null;
        }

        gameObject.SetActive(false);
        sprite.alpha = 1f;
    }
}
