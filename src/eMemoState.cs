/// <summary>
/// How a memo looks when it is read.
/// </summary>
public enum eMemoState
{
    e_None,
    e_Cut,
    e_Normal,
    e_Wrinkle
}
