/// <summary>
/// Where a subtitle is shown.
/// </summary>
public enum SubType
{
    sub_Bottom,
    sub_Center
}
