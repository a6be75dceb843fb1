/*
 * Each time it is enabled, closes the cellphone UI of the saved control mode over
 * closeFadeOutTime, fades the blur out, then switches itself off.
 */
using UnityEngine;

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
        Singleton<HeroBlurCtrl>.Instance.BlurFadeOut(1f);
        gameObject.SetActive(false);
    }
}
