/*
 * Manages touchable events and the floating icons that mark them. It keeps a list of BaseEvent
 * objects, a list of plain GameObjects that receive a TouchEvent message, and a fixed pool of
 * EventMgrItem icons collected from its children. Each LateUpdate measures every registered
 * event's distance to the hero. Events in range ask to cast their ray unless an action is running,
 * and all others lose their icon. Icons are bound by searching the pool first for an item already
 * bound to the target and then for a free one; the item is placed at the target and turned to face
 * the main camera. StartTouchEvent fires an event only when its icon shows the expected state.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventMgr : Singleton<EventMgr>
{

    /// <summary>
    /// Lets Init run only once, even though both Awake and Start call it.
    /// </summary>
    private bool bIsInit = false;
    [SerializeField]
    private List<BaseEvent> listEvents;
    [SerializeField]
    private List<GameObject> listNormalEvents;
    [SerializeField]
    private GameObject normalFinger;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float distancRange;
    /// <summary>
    /// Scratch value overwritten for each event in LateUpdate.
    /// </summary>
    private float dis;
    /// <summary>
    /// Icon pool. No item is created after Init, so its size caps how many icons can show at once;
    /// when all items are taken, further requests show nothing.
    /// </summary>
    public EventMgrItem[] mgrItem;

    private UnityStandardAssets.Cameras.HandHeldCam handHeldCam;
    [SerializeField]
    private bool bIsAction;
    protected override void Awake()
    {
        Init();
    }
    void Start()
    {
        Init();
    }
    /// <summary>
    /// Hides the shared finger, takes the hero transform if the hero already exists, and fills the
    /// icon pool from children.
    /// </summary>
    public override void Init()
    {
        if (bIsInit)
            return;
        bIsInit = true;
        if (normalFinger != null)
            normalFinger.SetActive(false);
        // The hero may not exist yet at Awake; LateUpdate keeps retrying until a transform is
        // found.
        if (Singleton<HeroChecker>.instance != null &&
            Singleton<HeroChecker>.instance.heroCtrl != null)
        {
            target = Singleton<HeroChecker>.instance.heroCtrl.gameObject.transform;
        }
        if (transform.GetComponentsInChildren<EventMgrItem>() != null)
        {
            // GetComponentsInChildren without includeInactive skips items on inactive child
            // objects, so those are not part of the pool.
            mgrItem = GetComponentsInChildren<EventMgrItem>();
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (listEvents != null)
        {
            listEvents.Clear();
            listEvents = null;
        }
        if (listNormalEvents != null)
        {
            listNormalEvents.Clear();
            listNormalEvents = null;
        }
        normalFinger = null;
        target = null;
        mgrItem = null;
    }
    void LateUpdate()
    {
        if (!this.gameObject.activeSelf)
            return;
        // Until the hero appears, each frame only tries to fetch its transform and then returns.
        // Distance checks start on the following frame.
        if (target == null)
        {
            if (Singleton<HeroChecker>.Instance.heroCtrl != null)
            {
                target = Singleton<HeroChecker>.Instance.heroCtrl.gameObject.transform;
            }
            return;
        }

        if (listEvents == null || listEvents.Count <= 0)
            return;

        // Events out of range, or all while an action runs, lose their icon; the others check the
        // hero's line of sight.
        for (int i = 0; i < listEvents.Count; i++)
        {
            dis = GetDistance(listEvents[i].gameObject, target);
            // For example, with distancRange 5, an event 4 units away calls RayObject, while one 6
            // units away has its icon turned off.
            if (dis <= distancRange && !bIsAction)
                listEvents[i].RayObject();
            else
                OffSetIcon(listEvents[i]);
        }
    }

    /// <summary>
    /// Returns true only when the event has an enabled collider and an icon type other than None,
    /// and a pooled item bound to it currently shows that same icon type.
    /// </summary>
    public bool GetState(BaseEvent be)
    {
        if (be.ThisCol == null || !be.ThisCol.enabled)
            return false;
        if (be.touchIcon == eTouchIcon.e_None)
            return false;
        foreach (var item in mgrItem)
        {
            if (item.IconTarget != null)
            {
                if (item.IconTarget.Equals(be) && item.GetState() == be.touchIcon)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Shows the event's icon by reusing the item already bound to it, or else the first item that
    /// is unbound and hidden. A missing or disabled collider turns the event's icon off instead.
    /// </summary>
    private void SetIcon(BaseEvent be)
    {
        if (be.ThisCol == null || !be.ThisCol.enabled)
        {
            OffSetIcon(be);
            return;
        }
        if (be.touchIcon == eTouchIcon.e_None)
            return;
        // The bound item is searched for first so that one event never claims a second pool item.
        bool bIsAttached = false;
        foreach (var item in mgrItem)
        {
            if (item.IconTarget != null)
            {
                if (item.IconTarget.Equals(be))
                {
                    bIsAttached = true;
                    break;
                }
            }
        }
        if (bIsAttached)
        {
            foreach (var item in mgrItem)
            {
                if (item.IconTarget != null)
                {
                    if (item.IconTarget.Equals(be))
                    {
                        {
                            item.VisibleOn(be);
                            item.transform.position = be.transform.position;
                            if (Camera.main != null)
                            {
                                item.transform.LookAt(Camera.main.transform);
                            }
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            foreach (var item in mgrItem)
            {
                // Requiring the item to be hidden means an item that is currently showing is never
                // taken over here.
                if (item.IconTarget == null && !item.bIsVisible)
                {
                    item.VisibleOn(be);
                    item.transform.position = be.transform.position;
                    if (Camera.main != null)
                    {
                        item.transform.LookAt(Camera.main.transform);
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Same two-pass lookup as the BaseEvent overload, but keyed on IconTargetObj, with the icon
    /// type passed in instead of read from an event.
    /// </summary>
    private void SetIcon(GameObject obj, eTouchIcon icon)
    {
        bool bIsAttached = false;
        foreach (var item in mgrItem)
        {
            if (item.IconTargetObj != null)
            {
                if (item.IconTargetObj.Equals(obj))
                {
                    bIsAttached = true;
                    break;
                }
            }
        }
        if (bIsAttached)
        {
            foreach (var item in mgrItem)
            {
                if (item.IconTargetObj != null)
                {
                    if (item.IconTargetObj.Equals(obj))
                    {
                        item.VisibleOn(obj, icon);
                        item.transform.position = obj.transform.position;
                        if (Camera.main != null)
                        {
                            item.transform.LookAt(Camera.main.transform);
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            foreach (var item in mgrItem)
            {
                if (item.IconTargetObj == null && !item.bIsVisible)
                {
                    item.VisibleOn(obj, icon);
                    item.transform.position = obj.transform.position;
                    if (Camera.main != null)
                    {
                        item.transform.LookAt(Camera.main.transform);
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Unlike the other overloads, this one never claims a free item. It only moves the item
    /// already bound to this event, and only while that item is in the Eye state, placing it at the
    /// ray hit point instead of the event's position.
    /// </summary>
    private void SetIcon(BaseEvent be, Vector3 rayPoint)
    {
        if (be.ThisCol == null || !be.ThisCol.enabled)
        {
            OffSetIcon(be);
            return;
        }

        if (be.touchIcon == eTouchIcon.e_None)
            return;

        // When the hero's bIsTouched is false, every icon is hidden, not only this event's.
        if (!Singleton<HeroChecker>.instance.heroCtrl.bIsTouched)
        {
            AllOffIcons();
            return;
        }


        foreach (var item in mgrItem)
        {
            // Items in any other state are skipped, so an event whose icon currently shows another
            // type is left unchanged.
            if (item.GetState() != eTouchIcon.e_Eye)
                continue;
            if (item.IconTarget != null)
            {
                if (item.IconTarget.Equals(be))
                {
                    {
                        item.VisibleOn(be);
                        item.transform.position = rayPoint;
                        if (Camera.main != null)
                        {
                            item.transform.LookAt(Camera.main.transform);
                        }
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Shows the Eye icon for an event, reusing its bound item or else taking the first free item.
    /// </summary>
    public void SetEyeIcon(BaseEvent be)
    {
        if (bIsAction)
            return;
        if (be.touchIcon == eTouchIcon.e_None)
            return;
        // This check comes before the collider check, so when the hero is not touched all icons go
        // off even if this event's collider is disabled.
        if (!Singleton<HeroChecker>.instance.heroCtrl.bIsTouched)
        {
            AllOffIcons();
            return;
        }
        if (be.ThisCol == null || !be.ThisCol.enabled)
        {
            OffSetIcon(be);
            return;
        }
        bool bIsAttached = false;
        foreach (var item in mgrItem)
        {
            if (item.IconTarget != null)
            {
                if (item.IconTarget.Equals(be))
                {
                    bIsAttached = true;
                    item.EyeVisible(be, true);
                    item.transform.position = be.transform.position;
                    if (Camera.main != null)
                    {
                        item.transform.LookAt(Camera.main.transform);
                    }

                    break;
                }
            }
        }
        if (bIsAttached)
            return;
        foreach (var item in mgrItem)
        {
            // Here a free item is one bound to neither an event nor a GameObject; whether it is
            // visible is not tested.
            if (item.IconTarget == null && item.IconTargetObj == null)
            {
                item.EyeVisible(be, true);
                item.transform.position = be.transform.position;
                if (Camera.main != null)
                {
                    item.transform.LookAt(Camera.main.transform);
                }
                break;
            }
        }
    }
    /// <summary>
    /// GameObject counterpart of the Eye icon; unlike the BaseEvent overload, it checks neither
    /// bIsAction nor a collider.
    /// </summary>
    public void SetEyeIcon(GameObject obj)
    {
        if (!Singleton<HeroChecker>.instance.heroCtrl.bIsTouched)
        {
            AllOffIcons();
            return;
        }
        bool bIsAttached = false;
        foreach (var item in mgrItem)
        {
            if (item.IconTargetObj != null)
            {
                if (item.IconTargetObj.Equals(obj))
                {
                    bIsAttached = true;
                    item.transform.position = obj.transform.position;
                    if (Camera.main != null)
                    {
                        item.transform.LookAt(Camera.main.transform);
                    }
                    item.EyeVisible(obj, true);
                    break;
                }
            }
        }
        if (bIsAttached)
            return;
        Debug.Log("Eye");
        foreach (var item in mgrItem)
        {
            if (item.IconTargetObj == null && item.IconTarget == null)
            {
                item.EyeVisible(obj, true);
                item.transform.position = obj.transform.position;
                if (Camera.main != null)
                {
                    item.transform.LookAt(Camera.main.transform);
                }
                break;
            }
        }
    }
    /// <summary>
    /// Hides only the first item bound to this event. Events whose icon type is None return at
    /// once, since the BaseEvent paths above never bind an item for them.
    /// </summary>
    public void OffSetIcon(BaseEvent be)
    {
        if (be.touchIcon == eTouchIcon.e_None)
            return;
        foreach (var item in mgrItem)
        {
            if (item.IconTarget == null)
                continue;
            if (item.IconTarget.Equals(be))
            {
                item.VisibleOff();
                break;
            }
        }
    }
    /// <summary>
    /// Hides the first item bound to this GameObject, if there is one.
    /// </summary>
    public void OffSetIcon(GameObject obj)
    {
        foreach (var item in mgrItem)
        {
            if (item.IconTargetObj == null)
                continue;
            if (item.IconTargetObj.Equals(obj))
            {
                item.VisibleOff();
                break;
            }
        }
    }

    /// <summary>
    /// Hides every pooled item, whatever it is bound to.
    /// </summary>
    public void AllOffIcons()
    {
        foreach (var item in mgrItem)
        {
            item.VisibleOff();
        }
        foreach (var item in mgrItem)
        {
            item.VisibleOff();
        }
    }
    /// <summary>
    /// Creates the list on first use. Returns false and adds nothing when the event is already
    /// listed, and true when it is added.
    /// </summary>
    public bool AddEvents(BaseEvent ev)
    {
        if (listEvents == null)
            listEvents = new List<BaseEvent>();

        if (listEvents.Contains(ev))
            return false;

        Debug.Log("Add Event : " + ev.name);
        listEvents.Add(ev);
        return true;
    }
    public bool AddNormalEvent(GameObject ev)
    {
        if (listNormalEvents == null)
            listNormalEvents = new List<GameObject>();

        if (listNormalEvents.Contains(ev))
            return false;
        Debug.Log("Add NormalEvent : " + ev.name);
        listNormalEvents.Add(ev);
        return true;
    }
    /// <summary>
    /// Hides the event's bound icon before removal, so the icon is not left visible once LateUpdate
    /// stops visiting the event. Returns false only for a null or empty list, and true even when
    /// the event was not listed.
    /// </summary>
    public bool RemoveEvents(BaseEvent ev)
    {
        if (listEvents == null)
            return false;
        if (listEvents.Count <= 0)
            return false;

        foreach (var item in mgrItem)
        {
            if (item.IconTarget != null)
            {
                if (item.IconTarget.Equals(ev))
                {
                    item.VisibleOff();
                    break;
                }
            }
        }
        if (listEvents.Contains(ev))
            listEvents.Remove(ev);
        return true;
    }
    /// <summary>
    /// Same contract as RemoveEvents for plain objects, without any icon handling.
    /// </summary>
    public bool RemoveNormalEvents(GameObject ev)
    {
        if (listNormalEvents == null)
            return false;
        if (listNormalEvents.Count <= 0)
            return false;

        if (listNormalEvents.Contains(ev))
            listNormalEvents.Remove(ev);
        return true;
    }

    /// <summary>
    /// Creates the list if it is missing, so this works before any event registers. It hides the
    /// finger and restores the normal material on every event that has ChangeMaterial set.
    /// </summary>
    public void AllVisibleOffOutline()
    {
        if (listEvents == null)
            listEvents = new List<BaseEvent>();
        if (normalFinger != null)
            normalFinger.SetActive(false);
        for (int i = 0; i < listEvents.Count; i++)
        {
            if (listEvents[i].ChangeMaterial)
            {
                listEvents[i].NormalMaterial();
            }
        }
    }
    /// <summary>
    /// Calls VisibleOffNotEye only on visible items whose state is neither None nor Eye.
    /// </summary>
    public void AllVisibleOffNotEye()
    {
        foreach (var item in mgrItem)
        {
            if (item.bIsVisible)
            {
                eTouchIcon icon = item.GetState();
                if (icon == eTouchIcon.e_None)
                    continue;
                if (icon == eTouchIcon.e_Eye)
                    continue;
                item.VisibleOffNotEye();
            }
        }
    }
    /// <summary>
    /// Straight-line distance between the two positions; for example, (0,0,0) and (3,4,0) give 5.
    /// </summary>
    public float GetDistance(GameObject obj, Transform target)
    {
        return Vector3.Distance(target.transform.position, obj.transform.position);
    }

    /// <summary>
    /// Fires a BaseEvent only if it is registered and its bound item shows the event's own icon
    /// type; an event with no bound item ignores the touch. A plain object must also be registered
    /// and tagged EventObj. Both lists are checked, so one object can fire both paths.
    /// </summary>
    public void StartTouchEvent(GameObject obj)
    {

        foreach (var item in listEvents)
        {
            if (obj.Equals(item.gameObject))
            {
                foreach (var iconItem in mgrItem)
                {
                    if (iconItem.IconTarget == null)
                        continue;
                    if (iconItem.IconTarget.Equals(item))
                    {
                        // For example, an event whose touchIcon is Eye fires only while its bound
                        // item's GetState returns Eye; in any other state, the search stops
                        // without firing.
                        if (iconItem.IconTarget.touchIcon.Equals(iconItem.GetState()))
                        {
                            item.TouchEvent();
                            Debug.LogError(obj.name + " / TouchEvent");
                            break;
                        }
                        else
                            break;
                    }
                }
                break;
            }
        }
        foreach (var item in listNormalEvents)
        {
            if (obj.Equals(item) && obj.tag.Equals("EventObj"))
            {
                // SendMessage calls a method named TouchEvent on every component of that object.
                item.SendMessage("TouchEvent");
                break;
            }
        }

    }

    /// <summary>
    /// Ray-hit variant: it runs even while bIsAction is set, and only moves an Eye icon already
    /// bound to a registered event.
    /// </summary>
    public void VisibleOutline(GameObject obj, Vector3 rayPoint)
    {
        if (!Singleton<HeroChecker>.instance.heroCtrl.bIsTouched)
        {
            AllOffIcons();
            return;
        }

        foreach (var item in listEvents)
        {
            if (obj.Equals(item.gameObject))
            {
                SetIcon(item, rayPoint);
                break;
            }
        }
    }

    /// <summary>
    /// Starting an action resets event outlines. Ending one does nothing here, and LateUpdate
    /// resumes the per-event ray checks on the next frame.
    /// </summary>
    public void SetAction(bool b)
    {
        bIsAction = b;
        if (bIsAction)
        {
            AllVisibleOffOutline();
            return;
        }
        else
        {

        }
    }
    /// <summary>
    /// Acts only on objects registered through AddNormalEvent; any other object is ignored.
    /// </summary>
    public void VisibleOutline(GameObject obj, eTouchIcon icon)
    {
        if (bIsAction)
            return;
        if (!Singleton<HeroChecker>.instance.heroCtrl.bIsTouched)
        {
            AllOffIcons();
            return;
        }

        foreach (var item in listNormalEvents)
        {
            if (obj.Equals(item))
            {
                SetIcon(obj, icon);
                break;
            }
        }
    }
    /// <summary>
    /// Shows an icon through SetIcon only for objects registered through AddEvents; any other
    /// object is ignored.
    /// </summary>
    public void VisibleOutline(GameObject obj)
    {
        if (bIsAction)
            return;
        if (!Singleton<HeroChecker>.instance.heroCtrl.bIsTouched)
        {
            AllOffIcons();
            return;
        }

        foreach (var item in listEvents)
        {
            if (obj.Equals(item.gameObject))
            {
                SetIcon(item);
                break;
            }
        }
    }
    public void EnableHandHeldCam()
    {
        if (handHeldCam != null)
        {
            handHeldCam.enabled = true;
        }
    }

    public void DisableHandHeldCam()
    {
        if (handHeldCam != null)
        {
            handHeldCam.enabled = false;
        }
    }
}
