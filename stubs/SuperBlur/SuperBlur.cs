// Stand-in for the SuperBlur camera effect: it holds its settings and blurs nothing.
namespace SuperBlur
{
    public class SuperBlur : UnityEngine.Behaviour
    {
        public float interpolation;
        public int iterations = 4;
        public int downsample;
    }
}
