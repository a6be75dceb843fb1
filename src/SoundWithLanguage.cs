using UnityEngine;

/// <summary>
/// One voice clip in each audio language.
/// </summary>
[System.Serializable]
public class SoundWithLanguage
{
    public AudioClip korClip;
    public AudioClip engClip;
    public AudioClip chnClip;
    public AudioClip japClip;

    /// <summary>The clip for the saved audio language.</summary>
    public AudioClip GetAudioClip()
    {
        switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
        {
            case eLanguage.ENG:
                return engClip;
            case eLanguage.CHN:
                return chnClip;
            case eLanguage.JAP:
                return japClip;
            default:
                return korClip;
        }
    }
}
