/*
 * On Start, the shared overlay fades from clear to opaque fadeColor over fadeTime and stays open.
 */
using UnityEngine;

public class SetFadeOutUI : MonoBehaviour
{
    [SerializeField]
    private Color fadeColor;
    [SerializeField]
    private float fadeTime;

    // Use this for initialization
    void Start ()
    {
        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.SetFadeIn (fadeColor, fadeTime);
    }
}
