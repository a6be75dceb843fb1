// Stand-in for the Lighting Box (mobile) helper and profile types, which the scripts only hold.
public class LB_MobileLightingBoxHelper : UnityEngine.MonoBehaviour
{
}

public class LB_MobileLightingProfile : UnityEngine.ScriptableObject
{
}
