/*
 * Canvas counterpart of SetJoyStickMode: sets this RectTransform's position, rotation and
 * sizeDelta from JoyStickModeRectTrans according to UserInfo.bIsJoyStick. With bPlayOnAwake the
 * values are applied once during initialization; otherwise Update applies them every frame.
 */
using UnityEngine;

[System.Serializable]
public class JoyStickModeRectTrans
{
    /// <summary>
    /// Switches position and rotation between local and world space; sizeDelta is written the same
    /// way in both.
    /// </summary>
    public bool localMode;
    public Vector3 NonJoyModePos;
    public Vector3 NonJoyModeRot;
    /// <summary>
    /// sizeDelta is the size relative to the anchors, so it equals the width and height only when
    /// the anchors meet at one point.
    /// </summary>
    public Vector2 NonJoyModeSize;

    public Vector3 JoyModePos;
    public Vector3 JoyModeRot;
    public Vector2 JoyModeSize;
}

public class SetJoyStickModeWithCanvas : MonoBehaviour
{
    [SerializeField]
    private bool bPlayOnAwake;
    [SerializeField]
    private JoyStickModeRectTrans ModeValues;

    private bool bIsInit;

    private RectTransform rectTrans;

    private void Awake ()
    {
        Init ();
    }

    private void Start ()
    {
        Init ();
    }

    private void Init ()
    {
        if (bIsInit)
            return;

        bIsInit = true;

        // This object must carry a RectTransform, because SetValues writes to it without a null
        // check.
        rectTrans = GetComponent<RectTransform> ();

        if (bPlayOnAwake)
        {
            SetValues ();
        }
    }

    private void Update ()
    {
        if (bIsInit && !bPlayOnAwake)
        {
            SetValues ();
        }
    }

    /// <summary>
    /// Example: in joystick mode with localMode on, localPosition becomes JoyModePos, localRotation
    /// becomes Quaternion.Euler(JoyModeRot) and sizeDelta becomes JoyModeSize.
    /// </summary>
    private void SetValues ()
    {
        if (Singleton<UserInfo>.Instance.bIsJoyStick)
        {
            if (ModeValues.localMode)
            {
                rectTrans.localPosition = ModeValues.JoyModePos;
                rectTrans.localRotation = Quaternion.Euler (ModeValues.JoyModeRot);
                rectTrans.sizeDelta = ModeValues.JoyModeSize;
            }
            else
            {
                rectTrans.position = ModeValues.JoyModePos;
                rectTrans.rotation = Quaternion.Euler (ModeValues.JoyModeRot);
                rectTrans.sizeDelta = ModeValues.JoyModeSize;
            }
        }
        else
        {
            if (ModeValues.localMode)
            {
                rectTrans.localPosition = ModeValues.NonJoyModePos;
                rectTrans.localRotation = Quaternion.Euler (ModeValues.NonJoyModeRot);
                rectTrans.sizeDelta = ModeValues.NonJoyModeSize;
            }
            else
            {
                rectTrans.position = ModeValues.NonJoyModePos;
                rectTrans.rotation = Quaternion.Euler (ModeValues.NonJoyModeRot);
                rectTrans.sizeDelta = ModeValues.NonJoyModeSize;
            }
        }
    }
}
