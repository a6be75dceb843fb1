/*
 * Runs a button QTE whose bIsTouched is readable from outside but set only here. Each enable shows
 * the panel and clears the flag, and a click places and shows successObj and hides the panel. If
 * the object is disabled before a click, the timeline is stopped and the Failed popup opens, but
 * only when timelineVideoSceneChanger is assigned. With none assigned, a miss shows nothing.
 */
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

    private UIPanel uiPanel;


	void OnEnable()
	{
        if (uiPanel == null)
        {
            uiPanel = GetComponent<UIPanel>();
        }
        uiPanel.alpha = 1f;
        bIsTouched = false;
    }

	void OnDisable()
	{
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
		uiPanel.alpha = 0f;
    }
}
