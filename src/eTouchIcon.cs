/// <summary>
/// The icon shown over an object that can be touched.
/// </summary>
public enum eTouchIcon
{
    e_None,
    e_Pick,
    e_Click,
    e_Hide,
    e_Lock,
    e_Open,
    e_Eye,
    e_Pinch,
    e_Throw,
    e_Pull
}
