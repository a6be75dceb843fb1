/// <summary>
/// A callback with no arguments, called when a fade, subtitle or tween has ended.
/// </summary>
public delegate void DefaultDelegate();
