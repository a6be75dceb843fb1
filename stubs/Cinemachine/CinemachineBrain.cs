// Stand-in for Cinemachine 2.x's CinemachineBrain: a component the scripts enable and disable.
namespace Cinemachine
{
    public class CinemachineBrain : UnityEngine.Behaviour
    {
    }
}
