/*
 * On each enable, this animates the sprite's fill over fillTime seconds, from full to empty, or
 * from empty to full when reverse is set, and then sets the end value exactly.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 시간을 토대로 fillAmount를 시킨다.
/// </summary>
public class QTETimeFillAmount : MonoBehaviour
{
		[SerializeField]
		private bool reverse;
	
		[SerializeField]
		private float fillTime = 1f;
		UISprite sprite;

		void OnEnable ()
		{
				if (sprite == null) {
						sprite = GetComponent<UISprite> ();
				}
				
				if (reverse) {
						sprite.fillAmount = 0;
				} else {
						sprite.fillAmount = 1;
				}
				StartCoroutine (TimeQTE ());
		}
		
		IEnumerator TimeQTE ()
		{
				float EndTime = Time.time + fillTime;
				float clampVal = 0;
				while (gameObject.activeSelf) {
						// This is the fraction of time remaining. For example, with fillTime 2 and
						// 0.5 s elapsed, it is 0.75, and reverse shows 0.25.
						clampVal = Mathf.Clamp ((EndTime - Time.time) / fillTime, 0f, 1f);
						if (reverse) {
								sprite.fillAmount = 1 - clampVal;
						} else {
								sprite.fillAmount = clampVal;
						}
						if (EndTime < Time.time)
								break;
						
						yield return null;
				}
				
				// The last frame can stop short of the end, so the final value is set directly.
				if (reverse) {
						sprite.fillAmount = 1;
				} else {
						sprite.fillAmount = 0;
				}
		}
}
