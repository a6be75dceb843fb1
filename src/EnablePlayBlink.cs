/*
 * Plays playCount hero blinks when enabled, then disables itself so that it fires again only if
 * re-enabled.
 */
using UnityEngine;

public class EnablePlayBlink : MonoBehaviour {

    [SerializeField]
    private int playCount = 1;

    private void OnEnable()
    {
        Singleton<HeroBlinkCtrl>.Instance.PlayBlink(playCount);
        enabled = false;
    }
}
