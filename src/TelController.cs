using UnityEngine;

public class ChangeCallUI : MonoBehaviour
{
    void OnEnable()
    {
        // The joystick setting picks the horizontal phone UI, so the open, change and close calls
        // must use the same setting.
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
public class CloseCellPhoneUI : MonoBehaviour
{
    [SerializeField]
    float closeFadeOutTime = 2f;
    void OnEnable()
    {
        if (Singleton<UserInfo>.Instance.bIsJoyStick)
        {
            Singleton_PrefabUI<CellphoneUI_H>.instance.CloseWindow(closeFadeOutTime);
        }
        else
        {
            Singleton_PrefabUI<CellphoneUI>.instance.CloseWindow(closeFadeOutTime);
        }
        // The blur fade out runs alongside the phone fade out and takes 1 second.
        Singleton<HeroBlurCtrl>.Instance.BlurFadeOut(1f);
        gameObject.SetActive(false);
    }
}
public class OpenCallUI : MonoBehaviour
{
    [SerializeField]
    bool bIsCallMode = false;
    [SerializeField]
    float openCellUIFadeInTime = 2f;
    void OnEnable()
    {
        if (Singleton<UserInfo>.Instance.bIsJoyStick)
        {
            Singleton_PrefabUI<CellphoneUI_H>.instance.OpenWindow(openCellUIFadeInTime, bIsCallMode);
        }
        else
        {
            Singleton_PrefabUI<CellphoneUI>.instance.OpenWindow(openCellUIFadeInTime, bIsCallMode);
        }
        // Blurs the scene behind the phone while it opens; each activation opens the phone once
        // and then deactivates this object.
        Singleton<HeroBlurCtrl>.Instance.PlayBlur(1f);
        gameObject.SetActive(false);
    }
}
