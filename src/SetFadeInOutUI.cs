/*
 * Lets scene events start a fade on the shared PopUpUITweenAlphaNoneDelay overlay. FadeUIEnded is
 * passed in as the fade callback and toggles the listed objects once the fade finishes.
 */
using UnityEngine;

public class SetFadeInOutUI : MonoBehaviour
{
    [SerializeField]
    private GameObject[] endedActiveObjs;
    [SerializeField]
    private GameObject[] endedDisableObjs;
    [SerializeField]
    private Color fadeColor = Color.black;
    [SerializeField]
    private float fadeTime = 1;

    public void SetFadeOut ()
    {
        Debug.LogWarning ("SetFadeOut");

        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.SetFadeOut (fadeColor, fadeTime, FadeUIEnded);
    }

    public void SetFadeIn ()
    {
        Debug.LogWarning ("SetFadeIn");

        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.SetFadeIn (fadeColor, fadeTime, FadeUIEnded);
    }

    /// <summary>
    /// Activations run before deactivations, so an object in both lists ends inactive, and null
    /// entries are skipped. After SetFadeIn this runs with the overlay fully opaque; after
    /// SetFadeOut it runs just before the overlay closes.
    /// </summary>
    public void FadeUIEnded ()
    {
        Debug.Log ("FadeUIEnded");

        if (endedActiveObjs != null && endedActiveObjs.Length > 0)
        {
            for (int i = 0; i < endedActiveObjs.Length; i++)
            {
                if (endedActiveObjs[ i ] != null)
                    endedActiveObjs[ i ].SetActive (true);
            }
        }

        if (endedDisableObjs != null && endedDisableObjs.Length > 0)
        {
            for (int i = 0; i < endedDisableObjs.Length; i++)
            {
                if (endedDisableObjs[ i ] != null)
                    endedDisableObjs[ i ].SetActive (false);
            }
        }
    }
}
