// Stand-in for Unity Standard Assets: the HandHeldCam camera rig (enabled and disabled by the
// scripts) and the CrossPlatformInput namespace that HeroChecker imports.
namespace UnityStandardAssets.Cameras
{
    public class HandHeldCam : UnityEngine.MonoBehaviour
    {
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
    }
}
