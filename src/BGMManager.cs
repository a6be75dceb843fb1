using UnityEngine;

/// <summary>
/// The game's music and sound effects.
/// </summary>
public class BGMManager : Singleton<BGMManager>
{
    [SerializeField]
    private AudioClip[] soundEffects;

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
}
