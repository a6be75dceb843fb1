/*
 * At Start, passes false for all three flags of HeroChecker's SetHeroRotAndMove, then opens the
 * start-title popup with this object's failure message and type.
 */
using UnityEngine;

public class EnableSetFailedMsg : MonoBehaviour {

	[SerializeField][TextArea]
    string failedMsg;
    public FailedType failedType;

    // Use this for initialization
    void Start () {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow(failedMsg, failedType, null);
	}
}
