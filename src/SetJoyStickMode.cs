/*
 * Places this transform at one of two poses stored in JoyStickMode, chosen by
 * UserInfo.bIsJoyStick. With bPlayOnAwake the pose is applied once during initialization.
 * Otherwise Update reapplies it every frame, so a mode switch takes effect at once.
 */
using UnityEngine;

[System.Serializable]
public class JoyStickMode
{
    /// <summary>
    /// When true, both poses use localPosition and localRotation instead of world position and
    /// rotation.
    /// </summary>
    public bool localMode;
    public Vector3 NonJoyModePos;
    public Vector3 NonJoyModeRot;

    public Vector3 JoyModePos;
    /// <summary>
    /// Rotations are Euler angles in degrees, converted with Quaternion.Euler.
    /// </summary>
    public Vector3 JoyModeRot;
}

public class SetJoyStickMode : MonoBehaviour
{
    [SerializeField]
    private bool bPlayOnAwake;
    [SerializeField]
    private JoyStickMode ModeValues;

    private bool bIsInit;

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

        if (bPlayOnAwake)
        {
            SetValue ();
        }
    }

    /// <summary>
    /// Runs every frame when bPlayOnAwake is off; bIsInit is already true by then because Awake
    /// calls Init.
    /// </summary>
    private void Update ()
    {
        if (bIsInit && !bPlayOnAwake)
        {
            SetValue ();
        }
    }

    private void SetValue ()
    {
        if (Singleton<UserInfo>.Instance.bIsJoyStick)
        {
            if (ModeValues.localMode)
            {
                transform.localPosition = ModeValues.JoyModePos;
                transform.localRotation = Quaternion.Euler (ModeValues.JoyModeRot);
            }
            else
            {
                transform.position = ModeValues.JoyModePos;
                transform.rotation = Quaternion.Euler (ModeValues.JoyModeRot);
            }
        }
        else
        {
            if (ModeValues.localMode)
            {
                transform.localPosition = ModeValues.NonJoyModePos;
                transform.localRotation = Quaternion.Euler (ModeValues.NonJoyModeRot);
            }
            else
            {
                transform.position = ModeValues.NonJoyModePos;
                transform.rotation = Quaternion.Euler (ModeValues.NonJoyModeRot);
            }
        }
    }
}
