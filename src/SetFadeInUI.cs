/*
 * On Start, the shared overlay begins opaque in fadeColor, fades to clear over fadeTime and
 * closes.
 */
using UnityEngine;

public class SetFadeInUI : MonoBehaviour
{
    [SerializeField]
    private Color fadeColor;
    [SerializeField]
    private float fadeTime;

    // Use this for initialization
    void Start ()
    {
        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.SetFadeOut (fadeColor, fadeTime);
    }
}
