/// <summary>
/// A hero the account owns and the equipment UIDs it holds in its three slots.
/// </summary>
public class HeroInfo
{
    public string UID;
    public int ResID;
    public string WeaponID;
    public string ArmorID;
    public string AccessoryID;
}
