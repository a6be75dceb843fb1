using UnityEngine;

/// <summary>
/// The player: a CharacterController with the camera as a child. While bIsRot the camera follows
/// the gyro, or in joystick mode a drag on the screen turns the hero and tilts the camera; while
/// bIsMove, in joystick mode, the move axes walk the hero; while bIsTouched a tap on an object
/// goes to EventMgr.
/// </summary>
public class HeroController : MonoBehaviour
{
    public Camera mainCamera;
    public CharacterController heroController;

    [SerializeField]
    private float moveSpeed = 2f;
    [SerializeField]
    private float rotSpeed = 0.2f;

    private float pitch;
    private Vector3 lastMousePos;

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

        if (bIsTouched && Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit) && Singleton<EventMgr>.Instance != null)
            {
                Singleton<EventMgr>.Instance.StartTouchEvent(hit.collider.gameObject);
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
