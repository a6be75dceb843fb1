/*
 * Each time this object is enabled, restarts a half-second z rotation from 1200 degrees to a
 * target chosen by UserInfo.bIsJoyStick.
 */
using UnityEngine;

public class SetJoyTween : MonoBehaviour
{
    public TweenRotation tweenRotation;
    
    void OnEnable ()
    {
        if (Singleton<UserInfo>.Instance.bIsJoyStick)
        {
            // With the joystick target of -90, from and to differ by 1290 degrees on z.
            tweenRotation.to = new Vector3 (0f, 0f, -90f);
            tweenRotation.from = new Vector3 (0f, 0f, 1200f);
            tweenRotation.duration = 0.5f;
            tweenRotation.ResetToBeginning ();
            tweenRotation.enabled = true;
        }
        else
        {
            tweenRotation.to = new Vector3 (0f, 0f, 18.92191f);
            tweenRotation.from = new Vector3 (0f, 0f, 1200f);
            tweenRotation.duration = 0.5f;
            tweenRotation.ResetToBeginning ();
            tweenRotation.enabled = true;
        }
    }
}
