/*
 * Plays this object's AudioSource once a clip is assigned, waits for the sound and any running
 * TypewriterEffect to finish, then after Delay seconds activates activeObjs and deactivates
 * disableObjs.
 */
using UnityEngine;

public class SoundEndedCheck : MonoBehaviour {
    private TypewriterEffect typewriterEffect;
    private AudioSource audioSource;

    [SerializeField]
    private GameObject[] activeObjs;

    [SerializeField]
    private GameObject[] disableObjs;

    [SerializeField]
    private float Delay = 1;

    // Start is called before the first frame update
    private System.Collections.IEnumerator Start() {
        typewriterEffect = GetComponent<TypewriterEffect>();
        audioSource = GetComponent<AudioSource>();
        // Polls once per frame, so the clip can be assigned by another component after Start.
        while (true) {
            if (audioSource.clip != null) {
                break;
            }
            yield return null;
        }

        audioSource.Play();

        // Waiting the clip length first and then polling isPlaying covers a clip still playing;
        // e.g. a 4 s clip with Delay 1 toggles the objects about 5 s after playback, later if the
        // typewriter is still active.
        yield return YieldInstructionCache.WaitForSeconds(audioSource.clip.length);

        while (this.gameObject.activeSelf) {
            if (!audioSource.isPlaying) {
                break;
            }
            yield return null;
        }
        if (typewriterEffect != null && typewriterEffect.isActive) {
            while (typewriterEffect.isActive) {
                yield return null;
            }
        }

        yield return YieldInstructionCache.WaitForSeconds(Delay);


        if (activeObjs != null && activeObjs.Length > 0) {
            for (int i = 0; i < activeObjs.Length; i++) {
                if (activeObjs[i] != null) {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (disableObjs != null && disableObjs.Length > 0) {
            for (int i = 0; i < disableObjs.Length; i++) {
                if (disableObjs[i] != null) {
                    disableObjs[i].SetActive(false);
                }
            }
        }
    }
}
