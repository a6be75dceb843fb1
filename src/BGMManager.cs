using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's music and sound effects: one source plays the music, which fades on the frame
/// clock, and another plays the effects and the guide cues.
/// </summary>
public class BGMManager : Singleton<BGMManager>
{
    [SerializeField]
    private AudioSource bgmSource;
    [SerializeField]
    private AudioSource effectSource;
    [SerializeField]
    private List<AudioClip> bgmClips = new List<AudioClip>();
    [SerializeField]
    private AudioClip[] soundEffects;

    [SerializeField]
    private AudioClip missionGuide;
    [SerializeField]
    private AudioClip actionGuide;
    [SerializeField]
    private AudioClip actionSuccess;

    public AudioClip MissionGuide { get { return missionGuide; } }
    public AudioClip ActionGuide { get { return actionGuide; } }
    public AudioClip ActionSuccess { get { return actionSuccess; } }

    protected override void Awake()
    {
        base.Awake();
        if (bgmSource == null)
        {
            bgmSource = gameObject.AddComponent<AudioSource>();
            bgmSource.loop = true;
        }
        if (effectSource == null)
            effectSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        if (clip != null)
            effectSource.PlayOneShot(clip);
    }

    /// <summary>The effect clip of that name, or null.</summary>
    public AudioClip GetSoundEffect(string clipName)
    {
        if (soundEffects == null)
            return null;

        foreach (AudioClip clip in soundEffects)
        {
            if (clip != null && clip.name.Equals(clipName))
                return clip;
        }
        return null;
    }

    public void AddBGM(AudioClip clip)
    {
        if (clip != null && !bgmClips.Contains(clip))
            bgmClips.Add(clip);
    }

    /// <summary>Plays the added music of that name from its start.</summary>
    public void SetBGM(string clipName)
    {
        foreach (AudioClip clip in bgmClips)
        {
            if (clip.name.Equals(clipName))
            {
                bgmSource.clip = clip;
                bgmSource.Play();
                return;
            }
        }
    }

    public void StopBgm()
    {
        StopAllCoroutines();
        bgmSource.Stop();
    }

    /// <summary>Raises the music from silence to volume over time.</summary>
    public void FadeInBGM(float time, float volume)
    {
        StopAllCoroutines();
        bgmSource.volume = 0f;
        StartCoroutine(FadeBGM(time, volume));
    }

    /// <summary>Lowers the music from where it is to volume over time; at silence it stops.</summary>
    public void FadeOutBGM(float time, float volume)
    {
        StopAllCoroutines();
        StartCoroutine(FadeBGM(time, volume));
    }

    private IEnumerator FadeBGM(float time, float volume)
    {
        float from = bgmSource.volume;
        float startTime = Time.time;

        while (Time.time - startTime < time)
        {
            bgmSource.volume = Mathf.Lerp(from, volume, (Time.time - startTime) / time);
            yield return null;
        }

        bgmSource.volume = volume;
        if (volume <= 0f)
            bgmSource.Stop();
    }
}
