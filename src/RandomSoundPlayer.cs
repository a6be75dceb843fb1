/*
 * Plays randomly chosen clips on this object's AudioSource at random volumes, with a random pause
 * after each clip. Start caches one wait per clip length, clamps the volume and interval ranges,
 * and starts the randomPlay coroutine when PlayOnAwake is set; SetRandomPlay starts another run on
 * demand.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ResonanceAudioSource))]
public class RandomSoundPlayer : MonoBehaviour {
    [SerializeField]
    private float StartDelayTime;

    [SerializeField]
    private AudioClip[] audioList;

    [SerializeField]
    private List<WaitForSeconds> audioDelay;


    [SerializeField]
    private bool PlayOnAwake = true;

    [SerializeField, Range(0, 1)]
    private float minVolume;

    [SerializeField, Range(0, 1)]
    private float maxVolume = 1;

    [SerializeField]
    private float minIntervalTime;

    [SerializeField]
    private float maxIntervalTime;


    public ResonanceAudioSource vrAudioSource;

    public AudioSource nonVRAudioSource;

    private void Start() {
        nonVRAudioSource = gameObject.GetComponent<AudioSource>();
        vrAudioSource = gameObject.GetComponent<ResonanceAudioSource>();

        if (audioList.Length > 0) {
            audioDelay = new List<WaitForSeconds>();
            // audioDelay[i] waits exactly as long as audioList[i] lasts, so the same index must be
            // used for both.
            for (int i = 0; i < audioList.Length; i++) {
                audioDelay.Add(new WaitForSeconds(audioList[i].length));
            }
        }

        // A reversed range collapses to its minimum, e.g. min 0.6 and max 0.4 both become 0.6,
        // giving a fixed volume.
        if (maxVolume < minVolume) {
            maxVolume = minVolume;
        }

        if (maxIntervalTime < minIntervalTime) {
            maxIntervalTime = minIntervalTime;
        }


        if (PlayOnAwake) {
            StartCoroutine(randomPlay());
        }
    }

    public void SetRandomPlay() {
        StartCoroutine(randomPlay());
    }

    private System.Collections.IEnumerator randomPlay() {
        // Without clips there is nothing to pick from.
        if (audioDelay == null) {
            yield break;
        }
        if (StartDelayTime > 0) {
            yield return YieldInstructionCache.WaitForSeconds(StartDelayTime);
        }
        // Each pass plays clip idx, waits its full length, then draws the next index and pauses
        // for a random interval; e.g. a 2 s clip with interval 1–3 s starts the next clip 3 to 5 s
        // later. The loop continues while the GameObject itself is active.
        int idx = Random.Range(0, audioDelay.Count);
        while (gameObject.activeSelf) {
            nonVRAudioSource.clip = audioList[idx];
            nonVRAudioSource.volume = Random.Range(minVolume, maxVolume);
            nonVRAudioSource.Play();

            yield return audioDelay[idx];
            idx = Random.Range(0, audioDelay.Count);
            yield return YieldInstructionCache.WaitForSeconds(Random.Range(minIntervalTime, maxIntervalTime));
        }
        yield return null;
    }
}
