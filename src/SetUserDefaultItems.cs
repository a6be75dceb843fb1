/*
 * At Start, adds each non-empty name in defaultItems to both UserInfo and UIItemManager, in array
 * order; null or empty entries are skipped.
 */
using UnityEngine;

public class SetUserDefaultItems : MonoBehaviour {

    [SerializeField]
    string[] defaultItems;

    void Start()
    {
        if (defaultItems != null && defaultItems.Length > 0)
        {
            for (int i = 0; i < defaultItems.Length; i++)
            {
                if (!string.IsNullOrEmpty(defaultItems[i]))
                {
                    Singleton<UserInfo>.Instance.AddItem(defaultItems[i]);
                    Singleton<UIItemManager>.Instance.AddItem(defaultItems[i]);
                }
            }
        }
    }
}
