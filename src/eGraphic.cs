/// <summary>
/// The graphics quality options.
/// </summary>
public enum eGraphic
{
    HIGH,
    MIDDLE,
    LOW
}
