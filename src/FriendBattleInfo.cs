/// <summary>
/// A friend taken along into battle.
/// </summary>
public class FriendBattleInfo
{
}
