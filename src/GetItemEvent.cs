/*
 * Handles picking up an item object. On touch it compares UserInfo.NextChapterObjName with
 * GetSceneName, then with each entry of GetSceneNames. On a match it records the item, removes
 * this event from EventMgr, blurs the hero view and starts one of two pickup coroutines; otherwise
 * it shows the localized failure message. GetItem spins the item in front of the main camera for
 * aniTime seconds, while GetItemWithUIAni shows uiAni and waits for it to finish and then for a
 * touch or click. Both then apply the same goal-object changes, restore hero control and
 * deactivate this object; Start gathers the child renderers that TargetMaterial and NormalMaterial
 * recolour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아이템 획득 이벤트
/// </summary>
public class GetItemEvent : BaseEvent
{
    /// <summary>
    /// When true, RayObject runs its own distance and raycast test instead of BaseEvent.RayObject.
    /// </summary>
    [SerializeField] bool bIsLocalIcon = false;
    /// <summary>
    /// Every MeshRenderer in the subtrees of this object's children, filled in Start and recoloured
    /// alongside ThisMesh.
    /// </summary>
    List<MeshRenderer> childMesh = null;

    /// <summary>
    /// Seconds GetItem spins the item; with 0 the loop still rotates on two frames, because the
    /// exit test is a strict less-than and Time.time only advances between frames.
    /// </summary>
    [SerializeField] float aniTime = 0;
    /// <summary>
    /// Local Z offset from the main camera at which GetItem holds the item while it spins.
    /// </summary>
    [SerializeField] float camDistance = 0;

    #region Goal Object
    /// <summary>
    /// Goal lists applied by both pickup coroutines once the presentation ends; null arrays and
    /// null entries are skipped.
    /// </summary>
    [SerializeField] GameObject[] activeObjs = null;
    [SerializeField] GameObject[] disableObjs = null;
    [SerializeField] BaseEvent[] activeEvents = null;
    [SerializeField] BaseEvent[] disableEvents = null;
    [SerializeField] Collider[] activeColliders = null;
    [SerializeField] Collider[] disableColliders = null;
    [SerializeField] Animator[] activeAnimators = null;
    #endregion

    /// <summary>
    /// Compared with UserInfo.NextChapterObjName in TouchEvent, and a match allows the pickup.
    /// </summary>
    [SerializeField] string GetSceneName = null;
    /// <summary>
    /// Alternative names checked in order when GetSceneName does not match, so one object can
    /// satisfy several requirements.
    /// </summary>
    [SerializeField] string[] GetSceneNames = null;

    /// <summary>
    /// Failure messages per subtitle language, shown when no name matches; KOR and any unlisted
    /// language both use GetFiledMsg.
    /// </summary>
    [Header("Failed Messages")]
    [SerializeField, TextArea] string GetFiledMsg = null;
    [SerializeField, TextArea] string GetEngFiledMsg = null;
    [SerializeField, TextArea] string GetChnFiledMsg = null;
    [SerializeField, TextArea] string GetJapFiledMsg = null;

    /// <summary>
    /// Success messages per subtitle language; a null or empty one is skipped, so the pickup can
    /// run without a subtitle.
    /// </summary>
    [Header("Success Messages")]
    [SerializeField, TextArea] string GetSuccessMsg = null;
    [SerializeField, TextArea] string GetEngSuccessMsg = null;
    [SerializeField, TextArea] string GetChnSuccessMsg = null;
    [SerializeField, TextArea] string GetJapSuccessMsg = null;

    /// <summary>
    /// When set, TouchEvent runs GetItemWithUIAni, which activates this object and polls its
    /// bIsPlaying flag.
    /// </summary>
    [SerializeField] AnimEndedChecker uiAni = null;
    /// <summary>
    /// When true, GetItemWithUIAni leaves hero rotation and movement locked after the pickup.
    /// </summary>
    [SerializeField] bool bEnded = false;

    private void Start()
    {
        Init();
        this.gameObject.tag = "ItemObj";
        childMesh = new List<MeshRenderer>();

        // With no children, childMesh stays an empty list rather than null, which the material
        // methods treat as the ThisMesh-only case.
        if (this.gameObject.transform.childCount <= 0)
            return;

        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject child = this.gameObject.transform.GetChild(i).gameObject;
            // Direct children have disjoint subtrees, so no renderer is added twice;
            // GetComponentsInChildren includes the child itself and by default skips inactive
            // objects.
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

    /// <summary>
    /// Drops references to the goal lists and uiAni after the base cleanup; childMesh is left as it
    /// is.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        activeObjs = null;
        disableObjs = null;
        activeEvents = null;
        disableEvents = null;
        activeColliders = null;
        disableColliders = null;
        activeAnimators = null;
        uiAni = null;
    }

    /// <summary>
    /// Applies TargetMat to ThisMesh and every collected child renderer, sets ChangeMaterial true
    /// when at least one of them exists, and returns false on every path.
    /// </summary>
    public override bool TargetMaterial()
    {
        if (this.ThisMesh != null)
        {
            this.ThisMesh.material = TargetMat;
            this.ChangeMaterial = true;
        }

        // With no child renderers, ChangeMaterial reflects only whether ThisMesh was recoloured.
        if (childMesh == null || childMesh.Count <= 0)
        {
            if (this.ThisMesh != null)
                ChangeMaterial = true;
            else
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
    /// Restores NormalMat on ThisMesh and the child renderers and clears ChangeMaterial; returns
    /// true only when child renderers were present.
    /// </summary>
    public override bool NormalMaterial()
    {
        if (this.ThisMesh != null)
        {
            this.ThisMesh.material = NormalMat;
        }

        if (childMesh == null || childMesh.Count <= 0)
        {
            if (this.ThisMesh != null)
                ChangeMaterial = false;
            else
                ChangeMaterial = false;
            return false;
        }

        for (int i = 0; i < childMesh.Count; i++)
        {
            childMesh[i].material = NormalMat;
        }

        ChangeMaterial = false;
        return true;
    }

    /// <summary>
    /// Does nothing unless EventMgr reports this event's state as true. On a match the item is
    /// added to UserInfo and UIItemManager under this GameObject's name, and the event is removed
    /// from EventMgr before the coroutine starts; the coroutine removes it again at the end.
    /// </summary>
    public override void TouchEvent()
    {
        if (Singleton<EventMgr>.Instance.GetState(this) == false)
            return;

        Debug.Log("GetItemEvent : " + this.gameObject.name);

        // The null check guards the Equals call; a null GetSceneName never matches, since Equals
        // on a non-null string with null returns false.
        if (Singleton<UserInfo>.Instance.NextChapterObjName != null && Singleton<UserInfo>.Instance.NextChapterObjName.Equals(GetSceneName))
        {
            // 변경 정보 넣어두기
            base.TouchEvent();
            Singleton<UserInfo>.Instance.AddItem(gameObject.name);
            Singleton<UIItemManager>.Instance.AddItem(gameObject.name);
            Singleton<EventMgr>.Instance.RemoveEvents(this);

            Singleton<HeroBlurCtrl>.Instance.SetBlur(true);
            if (this.uiAni != null)
                StartCoroutine(GetItemWithUIAni());
            else
                StartCoroutine(GetItem());
        }
        else
        {
            // 하나의 물건으로 여러 아이템이 쓰일 경우

            if(GetSceneNames != null && GetSceneNames.Length > 0)
            {
                // The first matching entry triggers the pickup and returns, so the failure message
                // below is reached only when no entry matches or the array is null or empty.
                for (int i = 0; i < GetSceneNames.Length; i++)
                {
                    if (Singleton<UserInfo>.Instance.NextChapterObjName != null && Singleton<UserInfo>.Instance.NextChapterObjName.Equals(GetSceneNames[i]))
                    {
                        // 변경 정보 넣어두기
                        base.TouchEvent();
                        Singleton<UserInfo>.Instance.AddItem(gameObject.name);
                        Singleton<UIItemManager>.Instance.AddItem(gameObject.name);
                        Singleton<EventMgr>.Instance.RemoveEvents(this);

                        Singleton<HeroBlurCtrl>.Instance.SetBlur(true);
                        if (this.uiAni != null)
                            StartCoroutine(GetItemWithUIAni());
                        else
                            StartCoroutine(GetItem());
                        return;
                    }
                }
            }

            // Example: with the subtitle language set to JAP and no match, GetJapFiledMsg is
            // opened in the bottom subtitle window.
            switch (Singleton<UserInfo>.Instance.GetSubLanguage())
            {
                case eLanguage.KOR:
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetFiledMsg, 0.5f, 2.0f);
                    break;
                case eLanguage.ENG:
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetEngFiledMsg, 0.5f, 2.0f);
                    break;
                case eLanguage.CHN:
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetChnFiledMsg, 0.5f, 2.0f);
                    break;
                case eLanguage.JAP:
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetJapFiledMsg, 0.5f, 2.0f);
                    break;
                default:
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetFiledMsg, 0.5f, 2.0f);
                    break;
            }
        }
    }

    /// <summary>
    /// Presentation path without uiAni: locks the hero, highlights the item with TargetMaterial,
    /// shows the success message, then holds and spins the item in front of the camera before
    /// applying the goal changes.
    /// </summary>
    IEnumerator GetItem()
    {
        Debug.Log("GetItem");
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);

        TargetMaterial();

        switch (Singleton<UserInfo>.Instance.GetSubLanguage())
        {
            case eLanguage.KOR:
                if (!string.IsNullOrEmpty(GetSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetSuccessMsg, 0.5f, 2.0f);
                }
                break;
            case eLanguage.ENG:
                if (!string.IsNullOrEmpty(GetEngSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetEngSuccessMsg, 0.5f, 2.0f);
                }
                break;
            case eLanguage.CHN:
                if (!string.IsNullOrEmpty(GetChnSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetChnSuccessMsg, 0.5f, 2.0f);
                }
                break;
            case eLanguage.JAP:
                if (!string.IsNullOrEmpty(GetJapSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetJapSuccessMsg, 0.5f, 2.0f);
                }
                break;
            default:
                if (!string.IsNullOrEmpty(GetSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetSuccessMsg, 0.5f, 2.0f);
                }
                break;
        }

        // Parenting to Camera.main makes the local position and rotation below relative to the
        // camera, so the item follows the view while it spins; it is unparented at the end.
        this.transform.parent = Camera.main.transform;

        this.transform.localPosition = new Vector3(0, 0, camDistance);
        this.transform.localRotation = Quaternion.identity;

        float startTime = Time.time;
        float endTime = startTime + aniTime;

        while (true)
        {
            // 360 * deltaTime gives one full turn per second at any frame rate; at 60 fps, for
            // example, each frame adds 6 degrees.
            this.transform.Rotate(0, 360 * Time.deltaTime, 0);

            if (endTime < Time.time)
                break;

            yield return null;
        }

        // One extra frame passes before the blur is removed and the goal changes are applied.
        yield return null;

        Singleton<HeroBlurCtrl>.Instance.SetBlur(false);

        #region Set Goal Objects
        // This block is repeated in GetItemWithUIAni, so a change to one needs the same change in
        // the other.
        if (activeObjs != null && activeObjs.Length > 0)
        {
            for (int i = 0; i < activeObjs.Length; i++)
            {
                if (activeObjs[i] != null)
                {
                    // Objects on layer 8 are activated and also sent EnableObject; SendMessage
                    // requires a receiver by default, so a missing handler logs an error. Other
                    // objects are only activated.
                    if (activeObjs[i].layer.Equals(8))
                    {
                        activeObjs[i].SetActive(true);
                        activeObjs[i].SendMessage("EnableObject");
                    }
                    else
                    {
                        activeObjs[i].SetActive(true);
                    }
                }
            }
        }

        if (disableObjs != null && disableObjs.Length > 0)
        {
            for (int i = 0; i < disableObjs.Length; i++)
            {
                if (disableObjs[i] != null)
                {
                    // Layer 8 objects are not deactivated here; they only receive DisableObject
                    // and handle it themselves.
                    if (disableObjs[i].layer.Equals(8))
                    {
                        disableObjs[i].SendMessage("DisableObject");
                    }
                    else
                    {
                        disableObjs[i].SetActive(false);
                    }
                }
            }
        }

        // Event and collider lists only toggle enabled, so components on inactive GameObjects stay
        // inert until their objects are activated.
        if (activeEvents != null && activeEvents.Length > 0)
        {
            for (int i = 0; i < activeEvents.Length; i++)
            {
                if (activeEvents[i] != null)
                {
                    activeEvents[i].enabled = true;
                }
            }
        }

        if (disableEvents != null && disableEvents.Length > 0)
        {
            for (int i = 0; i < disableEvents.Length; i++)
            {
                if (disableEvents[i] != null)
                {
                    disableEvents[i].enabled = false;
                }
            }
        }

        if (activeColliders != null && activeColliders.Length > 0)
        {
            for (int i = 0; i < activeColliders.Length; i++)
            {
                if (activeColliders[i] != null)
                {
                    activeColliders[i].enabled = true;
                }
            }
        }

        if (disableColliders != null && disableColliders.Length > 0)
        {
            for (int i = 0; i < disableColliders.Length; i++)
            {
                if (disableColliders[i] != null)
                {
                    disableColliders[i].enabled = false;
                }
            }
        }

        // Animators are only enabled, never disabled, by this pickup.
        if (activeAnimators != null && activeAnimators.Length > 0)
        {
            for (int i = 0; i < activeAnimators.Length; i++)
            {
                if (activeAnimators[i] != null)
                {
                    activeAnimators[i].enabled = true;
                }
            }
        }

        #endregion

        // The hero is unlocked and the item detached from the camera before the object is
        // deactivated, so the camera keeps no inactive child.
        Singleton<EventMgr>.Instance.RemoveEvents(this);
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);

        this.transform.parent = null;
        // The item is hidden rather than destroyed, so references to it stay valid until
        // OnDestroy.
        this.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Presentation path with uiAni: shows the UI animation and success message without moving the
    /// item, waits for uiAni to stop and then for input, closes the subtitle, hides uiAni, and
    /// applies the same goal changes as GetItem.
    /// </summary>
    IEnumerator GetItemWithUIAni()
    {
        Debug.Log("GetItem");
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);

        this.uiAni.gameObject.SetActive(true);

        switch (Singleton<UserInfo>.Instance.GetSubLanguage())
        {
            case eLanguage.KOR:
                if (!string.IsNullOrEmpty(GetSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetSuccessMsg, 0.5f, 2.0f);
                }
                break;
            case eLanguage.ENG:
                if (!string.IsNullOrEmpty(GetEngSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetEngSuccessMsg, 0.5f, 2.0f);
                }
                break;
            case eLanguage.CHN:
                if (!string.IsNullOrEmpty(GetChnSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetChnSuccessMsg, 0.5f, 2.0f);
                }
                break;
            case eLanguage.JAP:
                if (!string.IsNullOrEmpty(GetJapSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetJapSuccessMsg, 0.5f, 2.0f);
                }
                break;
            default:
                if (!string.IsNullOrEmpty(GetSuccessMsg))
                {
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, GetSuccessMsg, 0.5f, 2.0f);
                }
                break;
        }

        // The first bIsPlaying check happens one frame after uiAni is activated; if the flag is
        // still false then, the wait ends at once.
        yield return null;

        while (true)
        {
            if (!uiAni.bIsPlaying)
                break;

            yield return null;
        }

        while (true)
        {
            // touchCount > 0 is also true for a touch that is still held, while the mouse check
            // needs a fresh press; the blur is removed as soon as either one is seen.
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                Singleton<HeroBlurCtrl>.Instance.SetBlur(false);
                break;
            }

            yield return null;
        }
        
        // Closes the bottom subtitle opened for the success message; GetItem has no matching close
        // call.
        Singleton_PrefabUI<UISubController>.instance.CloseSubWindow(0.5f, SubType.sub_Bottom);
        this.uiAni.gameObject.SetActive(false);
        #region Set Goal Objects
        if (activeObjs != null && activeObjs.Length > 0)
        {
            for (int i = 0; i < activeObjs.Length; i++)
            { 
                if(activeObjs[i] != null)
                {
                    if(activeObjs[i].layer.Equals(8))
                    {
                        activeObjs[i].SetActive(true);
                        activeObjs[i].SendMessage("EnableObject");
                    }
                    else
                    {
                        activeObjs[i].SetActive(true);
                    }
                }
            }
        }

        if (disableObjs != null && disableObjs.Length > 0)
        {
            for (int i = 0; i < disableObjs.Length; i++)
            {
                if(disableObjs[i] != null)
                {
                    if(disableObjs[i].layer.Equals(8))
                    {
                        disableObjs[i].SendMessage("DisableObject");
                    }
                    else
                    {
                        disableObjs[i].SetActive(false);
                    }
                }
            }
        }

        if (activeEvents != null && activeEvents.Length > 0)
        {
            for (int i = 0; i < activeEvents.Length; i++)
            {
                if(activeEvents[i] != null)
                {
                    activeEvents[i].enabled = true;
                }
            }
        }

        if (disableEvents != null && disableEvents.Length > 0)
        {
            for (int i = 0; i < disableEvents.Length; i++)
            {
                if (disableEvents[i] != null)
                {
                    disableEvents[i].enabled = false;
                }
            }
        }

        if (activeColliders != null && activeColliders.Length > 0)
        {
            for (int i = 0; i < activeColliders.Length; i++)
            {
                if(activeColliders[i] != null)
                {
                    activeColliders[i].enabled = true;
                }
            }
        }

        if (disableColliders != null && disableColliders.Length > 0)
        {
            for (int i = 0; i < disableColliders.Length; i++)
            {
                if (disableColliders[i] != null)
                {
                    disableColliders[i].enabled = false;
                }
            }
        }

        if (activeAnimators != null && activeAnimators.Length > 0)
        {
            for (int i = 0; i < activeAnimators.Length; i++)
            {
                if(activeAnimators[i] != null)
                {
                    activeAnimators[i].enabled = true;
                }
            }
        }

        #endregion

        Singleton<EventMgr>.Instance.RemoveEvents(this);
        // Hero control is restored only when bEnded is false, so a final pickup can leave the hero
        // locked.
        if(!bEnded)
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);

        this.transform.parent = null;
        this.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// The base check is replaced only with bIsLocalIcon. While bIsAction is false, the icon is
    /// hidden if the object is inactive or ThisCol is missing or disabled; otherwise the distance
    /// and raycast test below decides.
    /// </summary>
    public override void RayObject()
    {
        if (!bIsLocalIcon)
        {
            base.RayObject();
            return;
        }

        if (bIsAction)
            return;

        if(this.gameObject.activeSelf == false || ThisCol == null || ThisCol.enabled == false)
        {
            Singleton<EventMgr>.Instance.OffSetIcon(this);
            return;
        }

        // The first call only caches heroTarget from HeroChecker and returns; the distance test
        // starts on the next call.
        if (heroTarget == null && Singleton<HeroChecker>.Instance != null)
        {
            heroTarget = Singleton<HeroChecker>.Instance.heroCtrl;
            return;
        }

        // Beyond 8 units neither the outline nor OffSetIcon is called, so the previous icon state
        // stays as it is.
        if (Vector3.Distance(transform.position, heroTarget.transform.position) <= 8.0f)
        {
            lookDir = heroTarget.mainCamera.transform.position - transform.position;

            lookDir.Normalize();

            // The ray runs from the item toward the hero's camera and reaches only 5 units, so a
            // camera 5.5 units away is never hit directly.
            hitCheck = Physics.Raycast(transform.position, lookDir, out rayHit, 5);

            if (hitCheck)
            {
                // Only a hit on a collider of the hero's own GameObject shows the outline; any
                // nearer blocker, or no hit, hides the icon.
                if (rayHit.collider.gameObject.Equals(heroTarget.gameObject) )
                {
                    Singleton<EventMgr>.Instance.VisibleOutline(this.gameObject);
                }
                else
                {
                    Singleton<EventMgr>.Instance.OffSetIcon(this);
                }
            }
            else
            {
                Singleton<EventMgr>.Instance.OffSetIcon(this);
            }
        }
    }
}
