using DigitalRubyShared;
using UnityEngine;

/// <summary>
/// The player: a CharacterController with the camera as a child. While bIsRot the camera follows
/// the gyro, or in joystick mode a drag on the screen turns the hero and tilts the camera; while
/// bIsMove, in joystick mode, the move axes walk the hero; while bIsTouched a tap on an object
/// goes to EventMgr, a pinch on a grabbable object ("ZoomHandObj") holds it in front of the camera
/// until the fingers lift, and a swipe throws what is held or swipes a "SwipeObj".
/// </summary>
public class HeroController : MonoBehaviour
{
    public Camera mainCamera;
    public CharacterController heroController;

    [SerializeField]
    private float moveSpeed = 2f;
    [SerializeField]
    private float rotSpeed = 0.2f;
    [SerializeField]
    private float throwSpeed = 8f;

    // Touch picking hits only event objects, on layer 11, as SafeBoxCtrl and ReelCtrl do.
    private int eventObjLayerMask = 1 << 11;
    private float pitch;
    private Vector3 lastMousePos;

    private SwipeGestureRecognizer swipe;
    private ScaleGestureRecognizer pinch;
    private GameObject holdObj;

    public bool bIsRot { get; set; }
    public bool bIsMove { get; set; }
    public bool bIsTouched { get; set; }

    /// <summary>
    /// The view angle offset of the gyro look, -0.5 to 0.5.
    /// </summary>
    public float valXAngle { get; set; }

    public Transform LookAtTrans { get; set; }

    public bool bIsJoyStick { get; private set; }

    private void Awake()
    {
        if (heroController == null)
        {
            heroController = GetComponent<CharacterController>();
        }
        if (mainCamera == null)
        {
            mainCamera = GetComponentInChildren<Camera>();
        }
        bIsRot = true;
        bIsMove = true;
        bIsTouched = true;
    }

    private void Start()
    {
        Input.gyro.enabled = true;
        SetJoyStick(Singleton<UserInfo>.Instance.bIsJoyStick);

        // The swipe is added first, so a flick that ends the pinch throws before the lift drops.
        swipe = new SwipeGestureRecognizer();
        swipe.MaximumNumberOfTouchesToTrack = 2;
        swipe.StateUpdated += Swipe_StateUpdated;
        FingersScript.Instance.AddGesture(swipe);
        pinch = new ScaleGestureRecognizer();
        pinch.StateUpdated += Pinch_StateUpdated;
        FingersScript.Instance.AddGesture(pinch);
    }

    private void OnDestroy()
    {
        if (swipe != null)
        {
            FingersScript.Instance.RemoveGesture(swipe);
            FingersScript.Instance.RemoveGesture(pinch);
        }
    }

    /// <summary>
    /// The object under a screen point while the hero may touch, or null.
    /// </summary>
    private GameObject TouchedObj(float x, float y)
    {
        RaycastHit hit;
        if (!bIsTouched || !Physics.Raycast(mainCamera.ScreenPointToRay(new Vector3(x, y, 0f)), out hit, Mathf.Infinity, eventObjLayerMask))
            return null;
        return hit.collider.gameObject;
    }

    private void Pinch_StateUpdated(GestureRecognizer gesture)
    {
        if (gesture.State == GestureRecognizerState.Began)
        {
            GameObject obj = TouchedObj(gesture.FocusX, gesture.FocusY);
            if (obj != null && obj.tag.Equals("ZoomHandObj"))
            {
                holdObj = obj;
                holdObj.SendMessage("ZoomAction");
                holdObj.transform.parent = mainCamera.transform;
            }
            else if (obj != null && obj.GetComponent<ZoomAnimEvents>() != null)
            {
                obj.GetComponent<ZoomAnimEvents>().ZoomAction();
            }
        }
        else if (gesture.State == GestureRecognizerState.Ended && holdObj != null)
        {
            holdObj.transform.parent = null;
            holdObj.SendMessage("ZoomActionEnded");
            holdObj = null;
        }
    }

    /// <summary>
    /// What is held flies along the camera ray through the end of the stroke.
    /// </summary>
    private void Swipe_StateUpdated(GestureRecognizer gesture)
    {
        if (gesture.State != GestureRecognizerState.Ended)
            return;
        if (holdObj != null)
        {
            holdObj.SendMessage("SwipeAction", mainCamera.ScreenPointToRay(new Vector3(gesture.FocusX, gesture.FocusY, 0f)).direction * throwSpeed);
            holdObj = null;
            return;
        }
        GameObject obj = TouchedObj(gesture.StartFocusX, gesture.StartFocusY);
        if (obj != null && obj.tag.Equals("SwipeObj"))
            obj.SendMessage("SwipeAction");
    }

    public void SetJoyStick(bool b)
    {
        bIsJoyStick = b;
    }

    /// <summary>
    /// Takes the camera's direction as the new look: the hero turns to its heading and the camera
    /// keeps only its tilt.
    /// </summary>
    public void ReSetRotation()
    {
        Vector3 camAngles = mainCamera.transform.eulerAngles;
        transform.rotation = Quaternion.Euler(0, camAngles.y, 0);
        pitch = camAngles.x > 180f ? camAngles.x - 360f : camAngles.x;
        mainCamera.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
    }

    private void Update()
    {
        if (bIsRot)
        {
            if (bIsJoyStick)
            {
                DragLook();
            }
            else
            {
                mainCamera.transform.localRotation = Input.gyro.attitude * new Quaternion(0, valXAngle, 1, 0);
            }
        }

        if (bIsMove && bIsJoyStick)
        {
            Vector3 move = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");
            heroController.Move(move * moveSpeed * Time.deltaTime);
        }

        if (Input.GetMouseButtonDown(0) && Singleton<EventMgr>.Instance != null)
        {
            GameObject obj = TouchedObj(Input.mousePosition.x, Input.mousePosition.y);
            if (obj != null)
            {
                Singleton<EventMgr>.Instance.StartTouchEvent(obj);
            }
        }
    }

    private void DragLook()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastMousePos = Input.mousePosition;
        }
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        Vector3 delta = Input.mousePosition - lastMousePos;
        lastMousePos = Input.mousePosition;

        transform.Rotate(0, delta.x * rotSpeed, 0);
        pitch = Mathf.Clamp(pitch - delta.y * rotSpeed, -80f, 80f);
        mainCamera.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
    }
}
