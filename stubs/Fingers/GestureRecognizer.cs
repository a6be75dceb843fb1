// Stand-in for the Fingers touch-gesture plugin (namespace DigitalRubyShared). So far only the
// gesture states, so that the files importing the namespace compile.
namespace DigitalRubyShared
{
    public enum GestureRecognizerState
    {
        Began,
        Executing,
        Ended,
        Failed
    }
}
