using UnityEngine;

/// <summary>
/// Base of the touch and trigger events. Init registers the event with EventMgr, which hands it
/// RayObject each frame while the hero is in range; RayObject shows the event's icon while the
/// hero's camera sees the object, and a tap on a shown icon runs TouchEvent.
/// </summary>
public class BaseEvent : MonoBehaviour
{
    private bool bIsInit = false;

    public eTouchIcon touchIcon = eTouchIcon.e_None;
    [SerializeField]
    protected Material TargetMat;
    protected Material NormalMat;
    public bool ChangeMaterial;
    public bool bIsAction;

    protected HeroController heroTarget;
    protected Vector3 lookDir;
    protected bool hitCheck;
    protected RaycastHit rayHit;

    public Collider ThisCol { get; set; }
    public MeshRenderer ThisMesh { get; set; }

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (bIsInit)
            return;

        bIsInit = true;
        ThisCol = GetComponent<Collider>();
        ThisMesh = GetComponent<MeshRenderer>();
        if (ThisMesh != null)
            NormalMat = ThisMesh.material;

        if (Singleton<EventMgr>.Instance != null)
            Singleton<EventMgr>.Instance.AddEvents(this);
    }

    public virtual void OnDestroy()
    {
        if (Singleton<EventMgr>.Instance != null)
            Singleton<EventMgr>.Instance.RemoveEvents(this);
        heroTarget = null;
        ThisCol = null;
        ThisMesh = null;
    }

    public virtual void TouchEvent()
    {
    }

    public virtual bool TargetMaterial()
    {
        if (ThisMesh == null || TargetMat == null)
            return false;

        ThisMesh.material = TargetMat;
        ChangeMaterial = true;
        return true;
    }

    public virtual bool NormalMaterial()
    {
        if (ThisMesh == null || NormalMat == null)
            return false;

        ThisMesh.material = NormalMat;
        ChangeMaterial = false;
        return true;
    }

    /// <summary>
    /// Shows the icon while a ray from the object reaches the hero on the way to his camera, and
    /// hides it when the event is off or something stands between.
    /// </summary>
    public virtual void RayObject()
    {
        if (bIsAction)
            return;

        if (!enabled || !gameObject.activeInHierarchy || ThisCol == null || !ThisCol.enabled)
        {
            Singleton<EventMgr>.Instance.OffSetIcon(this);
            return;
        }

        if (heroTarget == null)
            heroTarget = Singleton<HeroChecker>.Instance.heroCtrl;

        lookDir = heroTarget.mainCamera.transform.position - transform.position;
        hitCheck = Physics.Raycast(transform.position, lookDir.normalized, out rayHit, lookDir.magnitude);

        if (hitCheck && rayHit.collider.gameObject.Equals(heroTarget.gameObject))
            Singleton<EventMgr>.Instance.VisibleOutline(gameObject);
        else
            Singleton<EventMgr>.Instance.OffSetIcon(this);
    }
}
