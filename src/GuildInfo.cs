using System.Collections.Generic;

/// <summary>
/// The account's guild: its members by UID.
/// </summary>
public class GuildInfo
{
    public Dictionary<string, GuildUserInfo> userList = new Dictionary<string, GuildUserInfo>();
}
