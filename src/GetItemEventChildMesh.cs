/*
 * Simpler item pickup that, on touch, records the item in UserInfo under its GameObject name and
 * hides itself, with no state or scene-name check. Start collects the MeshRenderers under its
 * children, TargetMaterial and NormalMaterial swap TargetMat and NormalMat on them only, and
 * OnDestroy empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 아이템 획득, 자식 오브젝트의 메쉬 참조
/// </summary>
public class GetItemEventChildMesh : BaseEvent
{
    /// <summary>
    /// Filled once in Start; after OnDestroy nulls it, both material methods return false.
    /// </summary>
    List<MeshRenderer> childMesh = null;

    private void Start()
    {
        Init();
        this.gameObject.tag = "ItemObj";

        childMesh = new List<MeshRenderer>();

        // 밑에 자식있는 오브젝트 참조
        if (this.gameObject.transform.childCount <= 0)
            return;

        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            if (child.GetComponentsInChildren<MeshRenderer>().Length > 0)
            {
                MeshRenderer[] childRenderers = child.GetComponentsInChildren<MeshRenderer>();
                for (int j = 0; j < childRenderers.Length; j++)
                {
                    childMesh.Add(childRenderers[j]);
                }
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (childMesh != null && childMesh.Count > 0)
        {
            for (int i = 0; i < childMesh.Count; i++)
            {
                if (childMesh[i] != null)
                    childMesh[i] = null;
            }
            childMesh.Clear();
            childMesh = null;
        }
    }
    /// <summary>
    /// The item is added and the object deactivated in the same call, without the animation or
    /// EventMgr removal done by GetItemEvent.
    /// </summary>
    public override void TouchEvent()
    {
        base.TouchEvent();

        Debug.Log("GetItemEvent : " + this.gameObject.name);
        Singleton<UserInfo>.Instance.AddItem(gameObject.name);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// With no child renderers, ChangeMaterial is cleared and nothing is recoloured; otherwise it
    /// is set true, though the method returns false either way.
    /// </summary>
    public override bool TargetMaterial()
    {
        if(childMesh == null || childMesh.Count <= 0)
        {
            ChangeMaterial = false;
            return false;
        }

        for (int i = 0; i < childMesh.Count; i++)
        {
            childMesh[i].material = TargetMat;
        }

        ChangeMaterial = true;
        return false;
    }

    /// <summary>
    /// Returns true only when child renderers were restored; an empty list leaves ChangeMaterial
    /// untouched.
    /// </summary>
    public override bool NormalMaterial()
    {
        if (childMesh == null || childMesh.Count <= 0)
            return false;

        for (int i = 0; i < childMesh.Count; i++)
        {
            childMesh[i].material = NormalMat;
        }
        ChangeMaterial = false;
        return true;
    }
}
