/*
 * Localizes a label and its voice clip when enabled. The text and font size follow the user's
 * sub-language, while the audio clip follows the separate audio-language setting. When a
 * TypewriterEffect is assigned, its typing speed is derived from the text length and the clip
 * length, so the typing finishes about when the clip ends, and then the effect is enabled. Only
 * the clip is assigned here; playback is not started.
 */
using UnityEngine;

public class EnableUILbWithLanAudio : MonoBehaviour
{
    [SerializeField]
    [TextArea]
    private string korText;
    public string KorText
    {
        get { return korText; }
        set { korText = value; }
    }
    [SerializeField]
    [TextArea]
    private string engText;
    public string EngText
    {
        get { return engText; }
        set { engText = value; }
    }
    [SerializeField]
    [TextArea]
    private string chnText;
    public string ChnText
    {
        get { return chnText; }
        set { chnText = value; }
    }
    [SerializeField]
    [TextArea]
    private string japText;
    public string JapText
    {
        get { return japText; }
        set { japText = value; }
    }

    [SerializeField]
    private AudioClip korAudio;
    public AudioClip KorAudio
    {
        get { return korAudio; }
    }
    [SerializeField]
    private AudioClip engAudio;
    public AudioClip EngAudio
    {
        get { return engAudio; }
    }
    [SerializeField]
    private AudioClip chnAudio;
    public AudioClip ChnAudio
    {
        get { return chnAudio; }
    }
    [SerializeField]
    private AudioClip japAudio;
    public AudioClip JapAudio
    {
        get { return japAudio; }
    }

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private TypewriterEffect twEffect;
    [SerializeField]
    private UILabel lb;

    /// <summary>
    /// Per-language font sizes, applied together with the matching text; all default to 42.
    /// </summary>
    [SerializeField]
    private int korFontSize = 42;
    [SerializeField]
    private int engFontSize = 42;
    [SerializeField]
    private int chnFontSize = 42;
    [SerializeField]
    private int japFontSize = 42;

    private void OnEnable()
    {
        if(lb != null)
        {
            // Languages outside the four cases fall back to the Korean text and font size.
            switch (Singleton<UserInfo>.Instance.GetSubLanguage())
            {
                case eLanguage.KOR:
                    lb.text = korText;
                    lb.fontSize = korFontSize;
                    break;
                case eLanguage.ENG:
                    lb.text = engText;
                    lb.fontSize = engFontSize;
                    break;
                case eLanguage.CHN:
                    lb.text = chnText;
                    lb.fontSize = chnFontSize;
                    break;
                case eLanguage.JAP:
                    lb.text = japText;
                    lb.fontSize = japFontSize;
                    break;
                default:
                    lb.text = korText;
                    lb.fontSize = korFontSize;
                    break;
            }
        }

        if(audioSource != null)
        {
            // Audio languages outside the four cases fall back to the Korean clip.
            switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
            {
                case eLanguage.KOR:
                    audioSource.clip = korAudio;
                    break;
                case eLanguage.ENG:
                    audioSource.clip = engAudio;
                    break;
                case eLanguage.CHN:
                    audioSource.clip = chnAudio;
                    break;
                case eLanguage.JAP:
                    audioSource.clip = japAudio;
                    break;
                default:
                    audioSource.clip = korAudio;
                    break;
            }
        }

        // The speed calculation reads lb.text and audioSource.clip, so using twEffect requires a
        // label and an audio source with a clip.
        if (twEffect != null)
        {
            // Characters per second is text length divided by clip seconds, truncated to an int;
            // for example, 90 characters with a 12.5 s clip gives 7.2, stored as 7, so typing
            // takes about 12.9 s.
            twEffect.charsPerSecond = (int)(lb.text.Length/audioSource.clip.length);
            Debug.LogError("TW : " + twEffect.charsPerSecond);
            twEffect.enabled = true;
        }
    }
}
