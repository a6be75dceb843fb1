/// <summary>
/// The action a message popup asks the player for.
/// </summary>
public enum ePopUpState
{
    e_None,
    e_Attack,
    e_rotate,
    e_push,
    e_shake,
    e_dial,
    e_pick,
    e_click,
    e_listen
}
