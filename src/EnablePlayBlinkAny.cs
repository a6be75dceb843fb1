/*
 * Triggers the hero blink controller's PlayBlinkAny when enabled: at once if delay is zero or
 * negative, otherwise after waiting delay seconds in a coroutine. Either way the component then
 * disables itself.
 */
using UnityEngine;
using System.Collections;

public class EnablePlayBlinkAny : MonoBehaviour {

    [SerializeField]
    private float delay = 0f;

    private void OnEnable()
    {
        if (delay <= 0f)
        {
            Singleton<HeroBlinkCtrl>.Instance.PlayBlinkAny();
            enabled = false;
        }
        else
        {
            StartCoroutine(PlayAnyBlink());
        }
    }

    IEnumerator PlayAnyBlink()
    {
        yield return YieldInstructionCache.WaitForSeconds(delay);

        Singleton<HeroBlinkCtrl>.Instance.PlayBlinkAny();
        enabled = false;
    }
}
