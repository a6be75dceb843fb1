/// <summary>
/// A friend of the account; Type tells a game friend from a guild member.
/// </summary>
public class FriendInfo
{
    public enum FriendType
    {
        Game,
        Guild
    }

    public FriendType Type { get; set; }
}
