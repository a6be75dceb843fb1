using UnityEngine;

/// <summary>
/// The blur of the hero's camera.
/// </summary>
public class HeroBlurCtrl : Singleton<HeroBlurCtrl>
{
    [SerializeField]
    private SuperBlur.SuperBlur superBlur;

    protected override void Awake()
    {
        base.Awake();
        if (superBlur == null)
            superBlur = GetComponent<SuperBlur.SuperBlur>();
    }

    public void SetBlur(bool enable)
    {
        superBlur.enabled = enable;
    }
}
