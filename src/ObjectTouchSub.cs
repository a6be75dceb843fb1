/*
 * On touch, runs the base event, disables its own collider and opens a centred subtitle window
 * with text chosen by the user's subtitle language. ColliderEnabler is handed to the window as its
 * callback. It re-enables the collider and then switches the two object groups.
 */
using UnityEngine;

public class ObjectTouchSub : BaseEvent {
    [SerializeField]
    GameObject[] activeObjs;
    [SerializeField]
    GameObject[] disableObjs;

    [SerializeField]
    LanguageSubItem lanSub;

    public override void OnDestroy()
    {
        base.OnDestroy();

        activeObjs = null;
        disableObjs = null;
        lanSub = null;
    }

    public override void TouchEvent()
    {
        base.TouchEvent();

        if (ThisCol != null)
        {
            // The collider stays off until the window's callback runs ColliderEnabler.
            ThisCol.enabled = false;
        }
        
        string text = GetLanguageStr();
        Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Center, text, 0.5f, 2f, 30, ColliderEnabler);
    }

    public void ColliderEnabler()
    {
        if (ThisCol != null)
        {
            ThisCol.enabled = true;
        }

        // The object switches happen only in the callback, not at touch time; activation comes
        // first, so an object in both arrays ends inactive.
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

    string GetLanguageStr()
    {
        string text = string.Empty;
        // Any language outside the four cases falls back to the Korean text.
        switch (Singleton<UserInfo>.Instance.GetSubLanguage())
        {
            case eLanguage.KOR:
                text = lanSub.kor;
                break;
            case eLanguage.ENG:
                text = lanSub.eng;
                break;
            case eLanguage.CHN:
                text = lanSub.chn;
                break;
            case eLanguage.JAP:
                text = lanSub.jap;
                break;
            default:
                text = lanSub.kor;
                break;
        }

        return text;
    }
}
