/*
 * When a Hero-tagged collider enters, adjusts the background music through BGMManager, activates
 * activeObj if it is set, and deactivates itself even when activeObj is missing.
 */
using UnityEngine;

public class TriggerWithGameObjActiveAndBGMCtrl : MonoBehaviour {
    [SerializeField] private GameObject activeObj;
    [SerializeField] private AudioClip audioClip;
    [SerializeField] private bool BGMOff;
    [SerializeField] private bool BGMFadeOut;
    [SerializeField] private bool BGMFadeIn;
    [SerializeField] private float BGMFadeTime;
    [Range(0f, 1f)] [SerializeField] private float BGMFadeVolume;
    private void OnTriggerEnter(Collider col) {
        if (col.tag == "Hero") {

            // BGMOff stops the music and skips both fade options.
            if (BGMOff) {
                Singleton<BGMManager>.Instance.StopBgm();
            }
            else {
                // Fade-in registers audioClip, selects it by name and fades in over a fixed 2
                // seconds rather than BGMFadeTime. If BGMFadeOut is also set, a fade-out follows
                // in the same call.
                if (BGMFadeIn) {
                    Singleton<BGMManager>.Instance.AddBGM(audioClip);
                    Singleton<BGMManager>.Instance.SetBGM(audioClip.name);
                    Singleton<BGMManager>.Instance.FadeInBGM(2f, BGMFadeVolume);
                }

                if (BGMFadeOut) {
                    Singleton<BGMManager>.Instance.FadeOutBGM(BGMFadeTime, BGMFadeVolume);
                }
            }

            if (activeObj != null) {
                activeObj.SetActive(true);
            }
            gameObject.SetActive(false);
        }
    }
}
