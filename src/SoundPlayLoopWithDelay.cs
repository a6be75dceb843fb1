/*
 * Plays a sound after Delay seconds, through a plain AudioSource or, when VRSound is set, a
 * ResonanceAudioSource, then either repeats it or ends an event step. Init, called once from
 * Start, configures the source and starts PlaySound or PlayVRSound; both set bIsPlaying, may play
 * guide effects through BGMManager, and with an event configured send the EventSendMessageName
 * value's name upward. EventEnded finishes such a step, and OnTriggerEnter reacts to the hero's
 * arrival by activating TriggerActiveEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundPlayLoopWithDelay : MonoBehaviour {
    public bool VRSound;

    [SerializeField]
    private AudioMixerGroup audioMixer;

    [SerializeField, Range(0, 1)]
    private float volume = 1f;

    /// <summary>
    /// Applied as the source's minDistance in both modes.
    /// </summary>
    [SerializeField, Range(1, 30)]
    private float SoundRange = 1f;


    public AudioClip audioClip;

    public List<AudioClip> listAudioClips;

    public bool Loop, LoopDelay;

    public float LoopDelayValue;

    public float Delay;

    /// <summary>
    /// True from the end of Delay; PlaySound clears it during each LoopDelay gap, and both
    /// coroutines clear it when a single play ends without an event.
    /// </summary>
    public bool bIsPlaying;

    private AudioSource audioSource;
    private ResonanceAudioSource vrAudioSource;

    private bool bIsInit;

    public EventSendMessageName EventSendMessageName;

    public GameObject EventActiveObj;

    public string ChangeSceneName;

    public int BattleIndex;

    public AudioClip FindSuccessAudioClip;
    public AudioClip FindFailedAudioClip;
    public AudioClip FindEndedAudioClip;

    public bool bIsTrigger;
    public GameObject TriggerActiveEvent;

    public GameObject NextTarget;

    private void Awake() {
    }

    private void Start() {
        Init();
    }

    private void OnTriggerEnter(Collider col) {
        // Ignored unless bIsTrigger is set, and only for a collider tagged Hero.
        if (!bIsTrigger) {
            return;
        }

        if (col.tag == "Hero") {
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, false, false);
            Singleton<HeroChecker>.Instance.SetHeroPostion(transform.position);

            // StartCoroutine runs the coroutine up to its first yield at once, so with bIsPlaying
            // true TriggerActiveEvent is activated before this object is deactivated below; either
            // branch activates it immediately.
            if (bIsPlaying) {
                StartCoroutine(TriggerActiveEventCor());
            }
            else {
                TriggerActiveEvent.SetActive(true);
            }

            gameObject.SetActive(false);

            // When NextTarget is set and the collider has a HeroController, the hero's LookAtTrans
            // is pointed at NextTarget.
            if (NextTarget != null) {
                if (col.GetComponent<HeroController>() != null) {
                    col.GetComponent<HeroController>().LookAtTrans = NextTarget.transform;

                }
            }
        }
    }

    private System.Collections.IEnumerator TriggerActiveEventCor() {
        while (!bIsPlaying) {
            yield return null;
        }

        TriggerActiveEvent.SetActive(true);
    }


    /// <summary>
    /// Runs once; with no audioClip it returns before any source is set up, so no coroutine starts
    /// and bIsPlaying stays false.
    /// </summary>
    private void Init() {
        if (bIsInit) {
            return;
        }
        bIsInit = true;
        bIsPlaying = false;

        if (audioClip == null) {
            return;
        }

        if (!VRSound) {
            if (gameObject.GetComponent<AudioSource>() != null) {
                audioSource = gameObject.GetComponent<AudioSource>();
            }
            else {
                audioSource = gameObject.AddComponent<AudioSource>();
            }

            // With LoopDelay the source never loops by itself, because PlaySound restarts it after
            // each gap.
            if (LoopDelay) {
                audioSource.loop = false;
            }
            else {
                audioSource.loop = Loop;
            }

            // The first clip may be a random pick from listAudioClips; the VR branch always starts
            // with audioClip.
            audioSource.clip = GetCurrentAudioClip();
            audioSource.volume = volume;
            audioSource.playOnAwake = false;
            audioSource.minDistance = SoundRange;
            if (audioMixer != null) {
                audioSource.outputAudioMixerGroup = audioMixer;
            }
            StartCoroutine(PlaySound());
        }
        else {
            if (gameObject.GetComponent<ResonanceAudioSource>() != null) {
                vrAudioSource = gameObject.GetComponent<ResonanceAudioSource>();
            }
            else {
                vrAudioSource = gameObject.AddComponent<ResonanceAudioSource>();
            }

            // The VR source is fully 3D (spatialBlend 1), has no Doppler shift, bypasses reverb
            // zones, is routed to MixerManager's mixer rather than audioMixer, and is spatialized
            // including post effects.
            vrAudioSource.audioSource.minDistance = SoundRange;
            vrAudioSource.audioSource.clip = audioClip;
            vrAudioSource.audioSource.loop = Loop;
            vrAudioSource.audioSource.volume = volume;
            vrAudioSource.audioSource.playOnAwake = false;
            vrAudioSource.audioSource.spatialBlend = 1f;
            vrAudioSource.audioSource.dopplerLevel = 0f;
            vrAudioSource.audioSource.outputAudioMixerGroup = Singleton<MixerManager>.Instance.Mixer;
            vrAudioSource.audioSource.bypassReverbZones = true;

            vrAudioSource.audioSource.spatialize = true;
            vrAudioSource.audioSource.spatializePostEffects = true;

            vrAudioSource.listenerDirectivityAlpha = 0.15f;
            vrAudioSource.listenerDirectivitySharpness = 3;
            // A directivity alpha of 0 makes the source emit equally in all directions.
            vrAudioSource.directivityAlpha = 0;
            vrAudioSource.directivitySharpness = 1;

            StartCoroutine(PlayVRSound());
        }
    }

    private System.Collections.IEnumerator PlayVRSound() {
        yield return YieldInstructionCache.WaitForSeconds(Delay);

        bIsPlaying = true;

        // The MissionGuide effect plays and is waited out first, only when the event name is
        // neither None nor BattleEvent and EventActiveObj exists.
        if (EventSendMessageName != EventSendMessageName.None &&
            EventActiveObj != null && EventSendMessageName != EventSendMessageName.BattleEvent) {
            Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.MissionGuide);
            yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.MissionGuide.length);
        }

        vrAudioSource.audioSource.Play();

        // This loop never exits, so the single-play ending below runs only without LoopDelay;
        // starts are clip length + 0.5 s + LoopDelayValue apart, e.g. 3 + 0.5 + 2 = 5.5 s, and
        // bIsPlaying stays true.
        if (LoopDelay) {
            while (true) {
                yield return YieldInstructionCache.WaitForSeconds(vrAudioSource.audioSource.clip.length + 0.5f);
                yield return YieldInstructionCache.WaitForSeconds(LoopDelayValue);
                vrAudioSource.audioSource.clip = GetCurrentAudioClip();
                vrAudioSource.audioSource.Play();

                Debug.Log(gameObject.name + " vrAudioSource Play");
            }
        }

        // After a single play: without an event the object deactivates itself; with one,
        // ActionGuide plays unless the event is BattleEvent, its length is waited in every case,
        // then SendMessageUpwards calls the method named after the enum value, passing this
        // GameObject.
        if (!Loop) {
            yield return YieldInstructionCache.WaitForSeconds(vrAudioSource.audioSource.clip.length);

            if (EventSendMessageName == EventSendMessageName.None ||
                EventActiveObj == null) {
                bIsPlaying = false;
                gameObject.SetActive(false);
            }
            else {
                if (EventActiveObj == null) {
                    bIsPlaying = false;
                    gameObject.SetActive(false);
                }
                else {
                    if (EventSendMessageName != EventSendMessageName.BattleEvent) {
                        Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionGuide);
                    }
                    yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.ActionGuide.length);
                    transform.SendMessageUpwards(EventSendMessageName.ToString(), gameObject);
                }
            }
        }
    }


    private System.Collections.IEnumerator PlaySound() {
        yield return YieldInstructionCache.WaitForSeconds(Delay);

        bIsPlaying = true;

        if (EventSendMessageName != EventSendMessageName.None &&
            EventActiveObj != null && EventSendMessageName != EventSendMessageName.BattleEvent) {
            Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.MissionGuide);
            yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.MissionGuide.length);
        }

        audioSource.Play();
        Debug.Log("SoundPlay / " + EventSendMessageName);

        // Each cycle waits the clip length, stops, clears bIsPlaying for LoopDelayValue seconds,
        // then plays a freshly picked clip; e.g. a 3 s clip with a 2 s gap restarts every 5 s.
        // Like the VR loop it never exits.
        if (LoopDelay) {
            while (true) {
                yield return YieldInstructionCache.WaitForSeconds(audioSource.clip.length);
                audioSource.Stop();
                bIsPlaying = false;
                yield return YieldInstructionCache.WaitForSeconds(LoopDelayValue);
                audioSource.clip = GetCurrentAudioClip();
                audioSource.Play();
                bIsPlaying = true;
            }
        }

        // Same single-play ending as in PlayVRSound.
        if (!Loop) {
            yield return YieldInstructionCache.WaitForSeconds(audioSource.clip.length);

            if (EventSendMessageName == EventSendMessageName.None ||
                EventActiveObj == null) {
                bIsPlaying = false;
                gameObject.SetActive(false);
            }
            else {
                Debug.Log(EventSendMessageName);
                if (EventActiveObj == null) {
                    bIsPlaying = false;
                    gameObject.SetActive(false);
                }
                else {
                    if (EventSendMessageName != EventSendMessageName.BattleEvent) {
                        Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionGuide);
                    }
                    yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.ActionGuide.length);
                    transform.SendMessageUpwards(EventSendMessageName.ToString(), gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Uses the integer Random.Range, whose upper bound is exclusive, so three clips give index 0,
    /// 1 or 2; a null or empty list falls back to audioClip.
    /// </summary>
    private AudioClip GetCurrentAudioClip() {
        if (listAudioClips != null && listAudioClips.Count > 0) {
            int r = Random.Range(0, listAudioClips.Count);
            if (r >= listAudioClips.Count) {
                r--;
            }

            return listAudioClips[r];
        }

        return audioClip;
    }

    /// <summary>
    /// Ends the event step: plays ActionSuccess unless the event is BattleEvent, clears bIsPlaying,
    /// activates EventActiveObj when set, and deactivates this object.
    /// </summary>
    public void EventEnded() {
        if (EventSendMessageName != EventSendMessageName.BattleEvent) {
            Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionSuccess);
        }

        Debug.Log("EventEnded : " + (EventActiveObj != null ? EventActiveObj.name : "null"));
        bIsPlaying = false;
        if (EventActiveObj != null) {
            EventActiveObj.SetActive(true);
        }

        gameObject.SetActive(false);
    }
}
