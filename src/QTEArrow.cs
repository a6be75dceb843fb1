/*
 * On every enable, empties the arrow sprite's fill and caches the object's UIPanel the first time.
 */
using UnityEngine;

public class QTEArrow : MonoBehaviour
{
	[SerializeField]
	private UISprite qteArrow;

	private UIPanel uiPanel;

	void OnEnable()
	{
		if (uiPanel == null) {
			uiPanel = GetComponent<UIPanel>();
		}
		qteArrow.fillAmount = 0f;
	}

	void Update ()
	{

	}
}
