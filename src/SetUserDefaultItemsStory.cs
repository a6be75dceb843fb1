/*
 * At Start, picks one of two item lists by the user's second-story flag. It then adds each
 * non-empty name in that list to both UserInfo and UIItemManager, skipping null or empty entries.
 */
using UnityEngine;

public class SetUserDefaultItemsStory : MonoBehaviour {

    [SerializeField]
    string[] firstStoryItems;
    [SerializeField]
    string[] secondStoryItems;

    void Start ()
    {
        // Only one list is ever applied: with the flag set, firstStoryItems is ignored even when
        // secondStoryItems is empty, and the reverse holds when the flag is clear.
        if (Singleton<UserInfo>.Instance.GetSecondStoryFlag())
        {
            if (secondStoryItems != null && secondStoryItems.Length > 0)
            {
                for (int i = 0; i < secondStoryItems.Length; i++)
                {
                    if (!string.IsNullOrEmpty(secondStoryItems[i]))
                    {
                        Singleton<UserInfo>.Instance.AddItem(secondStoryItems[i]);
                        Singleton<UIItemManager>.Instance.AddItem(secondStoryItems[i]);
                    }
                }
            }
        }
        else
        {
            if (firstStoryItems != null && firstStoryItems.Length > 0)
            {
                for (int i = 0; i < firstStoryItems.Length; i++)
                {
                    if (!string.IsNullOrEmpty(firstStoryItems[i]))
                    {
                        Singleton<UserInfo>.Instance.AddItem(firstStoryItems[i]);
                        Singleton<UIItemManager>.Instance.AddItem(firstStoryItems[i]);
                    }
                }
            }
        }
    }
}
