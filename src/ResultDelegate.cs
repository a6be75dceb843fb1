/// <summary>
/// The answer of a popup window: true for confirm, false for cancel.
/// </summary>
public delegate void ResultDelegate(bool result);
