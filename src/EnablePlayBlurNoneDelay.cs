/*
 * Starts the hero blur with fadeInDelay when enabled, then deactivates the whole GameObject rather
 * than only this component.
 */
using UnityEngine;

public class EnablePlayBlurNoneDelay : MonoBehaviour {

    [SerializeField]
    private float fadeInDelay = 1f;
    
    private void OnEnable()
    {
        Singleton<HeroBlurCtrl>.Instance.PlayBlur(fadeInDelay);
        gameObject.SetActive(false);
    }
}
