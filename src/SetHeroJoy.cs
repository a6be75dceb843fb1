/*
 * Each time this object is enabled, sets HeroChecker's joystick visibility to flag.
 */
using UnityEngine;

public class SetHeroJoy : MonoBehaviour
{
    [SerializeField]
    private bool flag;

    void OnEnable ()
    {
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick (flag);
    }
}
