using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scene loads: carries what a story step hands to the battle, find and trap scenes,
/// and which additively loaded scenes are shown.
/// </summary>
public class MainManager : Singleton<MainManager>
{
    public int BattleIndex;
    public AudioClip BattleStartSound;
    public AudioClip MonsterResurrect;
    public bool BattleMonsterResurrect;
    public int BattleMonsterResurrectCount;
    public int BattleMonsterGestureIndex;
    public string BattleEndedNextSceneName;

    public GameObject SendMessageObj;
    public string SendMessageEventStr;
    public string SendSceneName;
    public string ReturnToSceneName;

    public AudioClip FindSuccessAudioClip;
    public AudioClip FindFailedAudioClip;
    public AudioClip FindEndedAudioClip;

    /// <summary>
    /// The scenes loaded by SceneLoad and still shown, by name; an entry goes when its scene is
    /// unloaded.
    /// </summary>
    public Dictionary<string, bool> dicSceneObjVisible = new Dictionary<string, bool>();

    /// <summary>
    /// Only the first instance survives and persists across scenes; a duplicate from a later scene
    /// removes itself.
    /// </summary>
    protected override void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Loads sceneName over otherSceneName, the story scene that stays loaded beneath it.
    /// </summary>
    public void SceneLoad(string sceneName, string otherSceneName, LoadSceneMode mode)
    {
        dicSceneObjVisible[sceneName] = true;
        SceneManager.LoadSceneAsync(sceneName, mode);
    }

    /// <summary>
    /// Called by the find or trap scene when it ends: sends SendMessageEventStr back to
    /// SendMessageObj, the story step that loaded it.
    /// </summary>
    public void SendEndedMessage()
    {
        SendMessageObj.SendMessage(SendMessageEventStr);
    }
}
