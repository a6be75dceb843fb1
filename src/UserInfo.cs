using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's settings and progress. Every value is kept in PlayerPrefs and saved at once, so it
/// outlives a restart.
/// </summary>
public class UserInfo : Singleton<UserInfo>
{
    private const string AudioLanguageKey = "AudioLanguage";
    private const string SubLanguageKey = "SubLanguage";
    private const string GraphicKey = "Graphic";
    private const string JoyStickKey = "JoyStick";
    private const string BlindModeKey = "BlindMode";
    private const string NextChapterKey = "NextChapterObjName";
    private const string SecondStoryKey = "SecondStory";
    private const string ItemKey = "ItemList";

    private List<string> itemList;

    public bool bIsJoyStick
    {
        get { return PlayerPrefs.GetInt(JoyStickKey, 0) == 1; }
        set { SaveInt(JoyStickKey, value ? 1 : 0); }
    }

    public bool bisBlindMode
    {
        get { return PlayerPrefs.GetInt(BlindModeKey, 0) == 1; }
    }

    /// <summary>
    /// The chapter object the next scene turns on; set before a scene change, it names the chapter
    /// being played once the scene is loaded.
    /// </summary>
    public string NextChapterObjName
    {
        get { return PlayerPrefs.GetString(NextChapterKey, string.Empty); }
        set
        {
            PlayerPrefs.SetString(NextChapterKey, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The chapter being played, in the active scene, which Continue restarts; null before any
    /// chapter is set.
    /// </summary>
    public ChapterData CurrentChapterData
    {
        get
        {
            if (string.IsNullOrEmpty(NextChapterObjName))
            {
                return null;
            }
            return new ChapterData(NextChapterObjName, SceneManager.GetActiveScene().name);
        }
    }

    public ChapterData GetChapterDatas
    {
        get { return CurrentChapterData; }
    }

    public List<string> ItemList
    {
        get
        {
            if (itemList == null)
            {
                string saved = PlayerPrefs.GetString(ItemKey, string.Empty);
                itemList = new List<string>(saved.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries));
            }
            return itemList;
        }
    }

    public void AddItem(string itemName)
    {
        // An item already held is not added twice.
        if (ItemList.Contains(itemName))
        {
            return;
        }
        ItemList.Add(itemName);
        PlayerPrefs.SetString(ItemKey, string.Join("|", ItemList.ToArray()));
        PlayerPrefs.Save();
    }

    public eLanguage GetAudioLanguage()
    {
        return (eLanguage)PlayerPrefs.GetInt(AudioLanguageKey, (int)eLanguage.KOR);
    }

    public eLanguage GetSubLanguage()
    {
        return (eLanguage)PlayerPrefs.GetInt(SubLanguageKey, (int)eLanguage.KOR);
    }

    public eGraphic GetGraphic()
    {
        return (eGraphic)PlayerPrefs.GetInt(GraphicKey, (int)eGraphic.HIGH);
    }

    public void SaveAudioLanguage(eLanguage lan)
    {
        SaveInt(AudioLanguageKey, (int)lan);
    }

    public void SaveSubLanguage(eLanguage lan)
    {
        SaveInt(SubLanguageKey, (int)lan);
    }

    public void SaveGraphicOption(eGraphic graphic)
    {
        SaveInt(GraphicKey, (int)graphic);
    }

    public bool GetSecondStoryFlag()
    {
        return PlayerPrefs.GetInt(SecondStoryKey, 0) == 1;
    }

    public void SetSecondStory(bool value = true)
    {
        SaveInt(SecondStoryKey, value ? 1 : 0);
    }

    private static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
