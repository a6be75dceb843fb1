using UnityEngine;

/// <summary>
/// The hero in the sound battle: the enemy finds him by his camera and hurts him; when his life
/// runs out the battle is lost.
/// </summary>
public class BattleHeroController : MonoBehaviour
{
    public Camera battleCamera;

    [SerializeField]
    private int life = 3;
    [SerializeField]
    private BattleWinLoseChecker checker;

    public void HeroDamage()
    {
        life--;
        if (life == 0)
            checker.WinloseChecker(false);
    }
}
