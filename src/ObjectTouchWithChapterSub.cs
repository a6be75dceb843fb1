/*
 * A touch acts only when the user's next chapter name matches an entry in chapterLan. On a match
 * it runs the base event, disables its collider and opens the subtitle window with that entry's
 * text. ColliderEnabler is passed as the window callback to restore the collider and switch the
 * object groups. The text here follows the audio language setting.
 */
using UnityEngine;

public class ObjectTouchWithChapterSub : BaseEvent {
    [SerializeField]
    GameObject[] activeObjs;
    [SerializeField]
    GameObject[] disableObjs;

    [SerializeField]
    ChapterWithLanguageSubItem[] chapterLan;

    public override void OnDestroy()
    {
        base.OnDestroy();

        activeObjs = null;
        disableObjs = null;

        // Clears each entry's text reference before dropping the array.
        if (chapterLan != null && chapterLan.Length > 0)
        {
            for (int i = 0; i < chapterLan.Length; i++)
            {
                if (chapterLan[i] != null)
                {
                    chapterLan[i].lanSub = null;
                    chapterLan[i] = null;
                }
            }

            chapterLan = null;
        }
    }

    public override void TouchEvent()
    {
        // With a null or empty chapter list, touches are ignored entirely, base event included.
        if (chapterLan == null || chapterLan.Length <= 0)
            return;

        for (int i = 0; i < chapterLan.Length; i++)
        {
            // The first matching entry wins; with no match nothing happens, not even
            // base.TouchEvent.
            if(Singleton<UserInfo>.Instance.NextChapterObjName.Equals(chapterLan[i].chapterName))
            {
                base.TouchEvent();
                if (ThisCol != null)
                {
                    ThisCol.enabled = false;
                }

                Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Center,
                                                                        GetLanguageStr(Singleton<UserInfo>.Instance.NextChapterObjName),
                                                                        0.5f, 2f, 30, ColliderEnabler);
                break;
            }
        }
    }

    public void ColliderEnabler()
    {
        if (ThisCol != null)
        {
            ThisCol.enabled = true;
        }

        if (activeObjs != null && activeObjs.Length > 0)
        {
            for (int i = 0; i < activeObjs.Length; i++)
            {
                if (activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (disableObjs != null && disableObjs.Length > 0)
        {
            for (int i = 0; i < disableObjs.Length; i++)
            {
                if (disableObjs[i] != null)
                {
                    disableObjs[i].SetActive(false);
                }
            }
        }
    }

    string GetLanguageStr(string chapterName)
    {
        string text = string.Empty;

        // The chapter is looked up again by name, so if names repeat, the first such entry's text
        // is used.
        for (int i = 0; i < chapterLan.Length; i++)
        {
            if(chapterLan[i].chapterName.Equals(chapterName))
            {
                // Four separate checks with no default: for any other language the method returns
                // the empty string. The choice uses GetAudioLanguage, not the subtitle language.
                if(Singleton<UserInfo>.Instance.GetAudioLanguage() == eLanguage.KOR)
                {
                    text = chapterLan[i].lanSub.kor;
                }
                if (Singleton<UserInfo>.Instance.GetAudioLanguage() == eLanguage.ENG)
                {
                    text = chapterLan[i].lanSub.eng;
                }
                if (Singleton<UserInfo>.Instance.GetAudioLanguage() == eLanguage.CHN)
                {
                    text = chapterLan[i].lanSub.chn;
                }
                if (Singleton<UserInfo>.Instance.GetAudioLanguage() == eLanguage.JAP)
                {
                    text = chapterLan[i].lanSub.jap;
                }
                break;
            }
        }

        return text;
    }
}
