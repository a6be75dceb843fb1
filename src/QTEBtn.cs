/*
 * Each enable shows the panel and clears bIsTouched. OnClickQTEBtn records the hit, moves
 * successObj onto the button, shows it and hides the panel. If the object is disabled before any
 * click, the Failed popup opens.
 */
using UnityEngine;

public class QTEBtn : MonoBehaviour
{
    [SerializeField]
    private GameObject successObj;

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

    void Start()
    {


    }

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
            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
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
