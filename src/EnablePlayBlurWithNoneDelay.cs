/*
 * At Start, applies a fixed blur setting to the hero blur controller: interpolation, iteration
 * count and the enable flag.
 */
using UnityEngine;

public class EnablePlayBlurWithNoneDelay : MonoBehaviour {

    [SerializeField]
    bool blurEnable;
    [SerializeField]
    float blurInterpolation = 1f;
    [SerializeField]
    int blurIterations = 1;

    void Start()
    {
        Singleton<HeroBlurCtrl>.Instance.SetBlur(blurInterpolation, blurIterations, blurEnable);
    }
}
