using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays a story clip, either as 3D sound through a local AudioSource or on the VR path, and also
/// carries the per-step settings read by battle and search events.
/// </summary>
public class StorySoundPlayer : MonoBehaviour {
    // VR 사운드냐
    public bool bIsVRSound;

    public AudioClip audioClip;
    private bool bIsInit;
    [SerializeField] private AudioMixerGroup audioMixer;
    public bool Loop = false;
    public float Delay;
    private AudioSource audioSource;
    public GameObject EventActiveObj;
    public string ChangeSceneName;

    public int BattleIndex;
    public int BattleResurrectCount; // Muse 부활 횟수 조절
    public int BattleResurrectGestureIndex; // Muse 부활횟수 다 채우고 액션
    public bool BattleResurrect; // 배틀부활시 액션 on, off

    public AudioClip FindSuccessAudioClip;
    public AudioClip FindFailedAudioClip;
    public AudioClip FindEndedAudioClip;
    public bool bIsPlaying;

    [Range(0f, 1f)] [SerializeField] private float volume = 1f;
    [Range(1f, 30f)] [SerializeField] private float SoundRange = 1f; // 사운드 거리별 크기 조절

    private void Awake() {
        Init();
    }

    void Start() {
        Init();
    }

    /// <summary>
    /// 3D 사운드 재생 관련 AudioSource 컴포넌트 설정
    /// </summary>
    void Init() {
        // Awake and Start both call Init, so the flag keeps the AudioSource setup to a single run.
        if (bIsInit) return;
        bIsInit = true;
        bIsPlaying = false;

        // With no clip, audioSource stays unset, so PlaySound on the non-VR path would have
        // nothing to play.
        if (audioClip == null) return;

        if (!bIsVRSound) {
            // 3D 경우
            //비히버 용 3dSound
            if (gameObject.GetComponent<AudioSource>() == null) {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
            else {
                audioSource = gameObject.GetComponent<AudioSource>();
            }
            audioSource.loop = Loop;
            audioSource.clip = audioClip;
            audioSource.volume = volume;
            audioSource.playOnAwake = false;
            // SoundRange sets minDistance, the distance inside which the 3D sound stays at full
            // volume.
            audioSource.minDistance = SoundRange;
        }
        else {
            // VR 경우
        }
    }

    public void PlaySound() {
        // A second call is ignored until bIsPlaying is cleared again; nothing in this class clears
        // it.
        if (bIsPlaying) return;
        bIsPlaying = true;

        if (bIsVRSound) {
        }
        else if (audioSource != null) {
            // 비 VR 재생
            audioSource.Play();
        }
    }
}
