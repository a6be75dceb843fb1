/*
 * Each time the object is enabled, fills the sprite from empty to full over fillTime seconds and
 * then shows successObj. The bIsPlay flag stops SuccessQTE from starting a second fill, and
 * OnEnable clears it first.
 */
using UnityEngine;
using System.Collections;

public class QTEArrowFillAmount : MonoBehaviour
{
	[SerializeField]
	private float fillTime = 1f;

	private UISprite sprite;

	[SerializeField]
	private GameObject successObj;

	private bool bIsPlay = false;

	void OnEnable()
	{
		if (sprite == null) {
			sprite = GetComponent<UISprite>();
		}

		sprite.fillAmount = 0F;

		bIsPlay = false;
		SuccessQTE ();
	}

	public void SuccessQTE()
	{
		if (bIsPlay) {
			return;
		}

		bIsPlay = true;

		StartCoroutine (QTEFillAmount ());


	}

	IEnumerator QTEFillAmount()
	{
		float EndTime = Time.time + fillTime;
		float clampVal = 0f;

		while (this.gameObject.activeSelf) {
			// With fillTime 1 and half a second gone, clampVal is 0.5, so the fill is 0.5.
			clampVal = Mathf.Clamp ( (EndTime - Time.time) / fillTime, 0f, 1f);
			sprite.fillAmount = 1f - clampVal;

			if(EndTime < Time.time)
			{
				break;
			}

			yield return null;
		}

		if (successObj != null) {
			successObj.SetActive(true);
		}
	}
}
