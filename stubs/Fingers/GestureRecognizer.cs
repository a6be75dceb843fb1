// Stand-in for the Fingers touch gestures plugin (namespace DigitalRubyShared).
namespace DigitalRubyShared
{
    public enum GestureRecognizerState
    {
        Possible,
        Began,
        Executing,
        Ended,
        Failed
    }
}
