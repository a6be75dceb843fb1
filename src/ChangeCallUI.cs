/*
 * Each time it is enabled, tells the cellphone UI of the saved control mode, joystick or touch, to
 * change.
 */
using UnityEngine;

public class ChangeCallUI : MonoBehaviour
{
    void OnEnable()
    {
        if (Singleton<UserInfo>.Instance.bIsJoyStick)
        {
            Singleton_PrefabUI<CellphoneUI_H>.instance.ChangeUI();
        }
        else
        {
            Singleton_PrefabUI<CellphoneUI>.instance.ChangeUI();
        }
    }
}
