/*
 * Registers this component with LightItemController once, and only if its object carries a Light,
 * so the controller can toggle the object; intensity can be set directly.
 */
using UnityEngine;

public class LightItem : MonoBehaviour
{
    private bool bIsInit = false;
    private Light thisLight;
    
    /// <summary>
    /// Awake does not run while the object is inactive, so a LightItem that starts inactive
    /// registers only when first switched on.
    /// </summary>
    void Awake()
    {
        Init();    
    }

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        if (bIsInit)
        {
            return;
        }

        bIsInit = true;
        if (GetComponent<Light>() != null)
        {
            thisLight = GetComponent<Light>();
            Singleton<LightItemController>.Instance.AddLightItem(this);
        }
    }

    public void LightVisible(bool b)
    {
        gameObject.SetActive(b);
    }

    public void LightVisible(float f)
    {
        if (thisLight == null)
        {
            return;
        }

        thisLight.intensity = f;
    }
}
