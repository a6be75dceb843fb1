/// <summary>
/// A friend the account invited and when.
/// </summary>
public class InvitedFriendInfo
{
    public string UserID;
    public string InvitedTime;
}
