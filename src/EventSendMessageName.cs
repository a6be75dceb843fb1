/// <summary>
/// The story event a narration step starts when it ends. Each name other than None is sent upwards
/// as a method name, so it must match the method of StroySoundCheck.
/// </summary>
public enum EventSendMessageName
{
    None,
    BattleEvent,
    FindEvent,
    TrapEvent,
    MicEvent,
    DrawingEvent
}
