/*
 * Runs a button QTE that hands failure to a TimeLineVideoCtrlSceneChanger. Each enable shows the
 * panel and clears bIsTouched. A click shows successObj at the button's position and hides the
 * panel. Disabling the object before any click stops the timeline through the changer, if one is
 * assigned, and opens the Failed popup.
 */
using UnityEngine;
using UnityEngine.Playables;
using DigitalRubyShared;

public class QTEBtnWithTimeLine : MonoBehaviour
{

	[SerializeField]
	private GameObject successObj;

	[SerializeField]
    private PlayableDirector playableDirector;

    [SerializeField]
    TimeLineVideoCtrlSceneChanger timelineVideoSceneChanger;

    private UIPanel thisPanel;
	
	private bool bIsTouched;

	void OnEnable()
	{
		if (thisPanel == null) {
			thisPanel = GetComponent<UIPanel>();
		}
		thisPanel.alpha = 1f;
		bIsTouched = false;
    }

    void OnDisable()
	{
		if (!bIsTouched) {
            if(timelineVideoSceneChanger != null)
            {
                timelineVideoSceneChanger.StopTimeLine();
            }

            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
        }
	}

	public void OnClickQTEBtn()
	{
		Debug.Log("### OnClickQTEBtn ###");
		bIsTouched = true;
		if( successObj != null)
		{
			successObj.transform.position = this.transform.position;
			successObj.SetActive(true);
		}
		thisPanel.alpha = 0f;
	}
}
