/// <summary>
/// The places a floating text can stand; each value other than None is the name of a child of
/// TxSetPosition.
/// </summary>
public enum TxPosition
{
    None,
    Front
}
