/// <summary>
/// A guild member: its grade kinds and its friend record.
/// </summary>
public class GuildUserInfo
{
    public enum EGrade
    {
        Normal
    }

    public FriendInfo fInfo = new FriendInfo();
}
