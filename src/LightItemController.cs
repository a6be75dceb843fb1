/*
 * Keeps a list of LightItem components without duplicates and switches all of them on or off at
 * once through VisibleLights. Items add themselves through AddLightItem; Init and AddLightItem
 * each create the list if it is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LightItemController : Singleton<LightItemController>
{
    private bool bIsInit = false;
    private List<LightItem> listLightItem = new List<LightItem>();
    
    protected override void Awake()
    {
        Init();   
    }

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        if (bIsInit)
        {
            return;
        }

        bIsInit = true;

        if (listLightItem == null)
        {
            listLightItem = new List<LightItem>();
        }
    }
    
    public void AddLightItem(LightItem inLightItem)
    {
        if (listLightItem == null)
        {
            listLightItem = new List<LightItem>();
        }
        
        // Contains is a linear scan, so each add costs time in proportion to the number of items.
        if (listLightItem.Contains(inLightItem))
        {
            return;
        }
        
        listLightItem.Add(inLightItem);
    }

    public void VisibleLights(bool b)
    {
        if (listLightItem == null || listLightItem.Count <= 0)
        {
            return;
        }
        
        for (int i = 0; i < listLightItem.Count; i++)
        {
            // Destroyed items compare equal to null under Unity's object equality, so they are
            // skipped but stay in the list.
            if (listLightItem[i] != null)
            {
                listLightItem[i].LightVisible(b);
            }
        }
    }
}
