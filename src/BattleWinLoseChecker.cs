using UnityEngine;

/// <summary>
/// Ends the sound battle: a win goes on to the scene MainManager names for after the battle, a
/// loss opens the failure popup.
/// </summary>
public class BattleWinLoseChecker : MonoBehaviour
{
    [SerializeField, TextArea]
    private string failedMsg;

    public void WinloseChecker(bool win)
    {
        if (win)
        {
            Singleton<MixerManager>.Instance.CloseSceneFadeOutMixerWithSceneChange(Singleton<MainManager>.Instance.BattleEndedNextSceneName);
        }
        else
        {
            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow(failedMsg, FailedType.Failed, null);
        }
    }
}
