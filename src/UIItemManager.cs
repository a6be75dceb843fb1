/*
 * Keeps a small inventory bar. items holds the item names, and sprites is a fixed row of icon
 * slots where an active slot counts as occupied. Init hides every slot and replays the saved
 * UserInfo item list through AddItem. AddItem fills the first inactive slot, and RemoveItem hides
 * the matching slot and then shifts later icons left to close the gap. Item names map to icon
 * names through two separate lookups, GetItemSpriteName and SetSprite, which have to list the same
 * items.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemManager : Singleton<UIItemManager> {

    bool bIsInit = false;
    [SerializeField]
    List<UISprite> sprites = null;
    [SerializeField]
    List<string> items = null;
    int nDefaultItemCount = 5;

    protected override void Awake()
    {
        Init();
    }

    void Start () {
        Init();
    }
    public override void Init()
    {
        if (bIsInit)
            return;
        bIsInit = true;

        base.Init();        
        // With no slots configured, the method returns before the saved items are loaded.
        if(sprites == null || sprites.Count <=0)
        {
            Debug.LogError("Item Icon is NULL");
            return;
        }
        Debug.Log("Screen Width : " + Screen.width + " / Height : " + Screen.height);
        for(int i=0; i<sprites.Count; i++)
        {
            sprites[i].gameObject.SetActive(false);
        }
        // A NullReferenceException, whether from reading UserInfo or from inside AddItem, is
        // logged and ends the replay, while the items already added stay in place.
        try
        {
            if (Singleton<UserInfo>.instance.ItemList != null && Singleton<UserInfo>.instance.ItemList.Count > 0)
            {
                for (int i = 0; i < Singleton<UserInfo>.instance.ItemList.Count; i++)
                {
                    AddItem(Singleton<UserInfo>.instance.ItemList[i]);
                }
            }
        }
        catch(System.NullReferenceException e)
        {
            Debug.LogError("UserInfo is NULL : " + e);
        }
    }
    public void AddItem(string itemName)
    {
        if (items == null)
            items = new List<string>();

        Debug.LogError("itemName : " + items.Contains(itemName));
        // Duplicate names are ignored, so each name fills at most one slot.
        if (items.Contains(itemName) == true)
            return;
        Debug.LogWarning("AddItem : " + itemName);

        // The name is recorded only when a free slot exists; if every slot is active, the item is
        // dropped without any message.
        for (int i=0; i<sprites.Count; i++)
        {
            if (sprites[i].gameObject.activeSelf == true)
                continue;

            items.Add(itemName);
            SetSprite(sprites[i], itemName);
            break;
        }
    }
    public void RemoveItem(string itemName)
    {
        if (items == null)
            return;

        if (items.Contains(itemName) == false)
            return;

        // tools3 is never removed by this method, even when it is in the list.
        if (itemName.Equals("tools3"))
            return;
        
        items.Remove(itemName);
        string spriteName = GetItemSpriteName(itemName);
        // Only the first active slot showing the item's icon is hidden, as two items without an
        // icon share the empty name.
        for (int i = 0; i < sprites.Count; i++)
        {
            if (sprites[i].gameObject.activeSelf == false)
                continue;

            if(sprites[i].spriteName.Equals(spriteName))
            {
                sprites[i].gameObject.SetActive(false);
                break;
            }
        }

        // One left-shift pass: each inactive slot takes the icon from the next slot. For example,
        // [A, -, B, C]: i=1 takes B, giving [A, B, -, C]; i=2 takes C, giving [A, B, C, -]. Each
        // move leaves the next slot empty, so a single pass closes one gap.
        for(int i=0; i<sprites.Count-1; i++)
        {
            if (sprites[i].gameObject.activeSelf == true)
                continue;

            if(sprites[i+1].gameObject.activeSelf == true)
            {
                sprites[i].spriteName = sprites[i+1].spriteName;
                sprites[i].gameObject.SetActive(true);
                sprites[i + 1].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Must return the same icon name that SetSprite assigns, or RemoveItem will not find the slot;
    /// names outside the four known items map to an empty string.
    /// </summary>
    string GetItemSpriteName(string itemName)
    {
        string spriteName = string.Empty;
        if (itemName.Equals("Carkey"))
        {
            return "Icon_Carkey";
        }
        else if (itemName.Equals("Keys_6"))
        {
            return "Icon_Key1";
        }
        else if (itemName.Equals("Key_Item"))
        {
            return "Icon_Key2";
        }
        else if (itemName.Equals("Lever_handle"))
        {
            return "Icon_Lever";
        }
        return spriteName;
    }
    /// <summary>
    /// Shows sp with the icon for itemName. The four checks are separate ifs, but the names differ,
    /// so at most one matches. Unknown items get an empty sprite name and their slot is still
    /// activated, so they still take a slot.
    /// </summary>
    void SetSprite(UISprite sp, string itemName)
    {
        string spriteName = string.Empty;
        if (itemName.Equals("Carkey"))
        {
            spriteName = "Icon_Carkey";            
        }
        if (itemName.Equals("Keys_6"))
        {
            spriteName = "Icon_Key1";            
        }
        if (itemName.Equals("Key_Item"))
        {
            spriteName = "Icon_Key2";            
        }
        if (itemName.Equals("Lever_handle"))
        {
            spriteName = "Icon_Lever";            
        }

        sp.spriteName = spriteName;
        sp.gameObject.SetActive(true);
    }
}
