using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets every registered light on or off on Start; lights that register later are not affected.
/// </summary>
public class SetLightItems : MonoBehaviour
{
    [SerializeField] private bool lightVisible = false;

    // Start is called before the first frame update
    void Start()
    {
        Singleton<LightItemController>.Instance.VisibleLights (lightVisible);
    }
}
