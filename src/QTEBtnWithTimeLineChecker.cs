using UnityEngine;

public class QTEBtnWithTimeLineChecker : MonoBehaviour
{
    [SerializeField]
    private GameObject successObj;

    [SerializeField]
    TimeLineVideoCtrlSceneChanger timelineVideoSceneChanger;

    private bool bisTouched;

    public bool bIsTouched
    {
        get
        {
            return bisTouched;
        }

        private set
        {
            bisTouched = value;
        }
    }

    private UIPanel uiSp;


	void OnEnable()
	{
        if (uiSp == null)
        {
            uiSp = GetComponent<UIPanel>();
        }
        uiSp.alpha = 1f;
        bIsTouched = false;
    }

	void OnDisable()
	{
		// Unlike QTEBtnWithTimeLine, the popup opens only when a scene changer is assigned.
		if (!bIsTouched) {

            if (timelineVideoSceneChanger != null)
            {
                timelineVideoSceneChanger.StopTimeLine();

                Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
            }

        }
	}

    public void OnClickQTEBtn()
    {
        bIsTouched = true;
        if( successObj != null)
        {
            successObj.transform.position = this.transform.position;
            successObj.SetActive(true);
        }
		uiSp.alpha = 0f;
    }
}
