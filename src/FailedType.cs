/// <summary>
/// Who the game-over screen shows: Charlie, James, or a plain failure.
/// </summary>
public enum FailedType
{
    Charlie,
    James,
    Failed
}
