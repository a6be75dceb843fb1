/// <summary>
/// A callback that takes a name, such as the object a scroll view centred on.
/// </summary>
public delegate void DefaultStrDelegate(string value);
