/*
 * A hold-to-fill QTE. While the button is held, Update moves the sprite's fill toward 1, or toward
 * 0 when reverse is set, so that fillTotalTime seconds of total holding complete it. Releasing
 * pauses the fill without resetting it. Reaching the end hides the panel and ignores further press
 * and release calls. If the object is disabled before the fill is complete, the failure popup
 * opens and the timeline is stopped through the scene changer.
 */
using UnityEngine;

public class QTEPress : MonoBehaviour
{
		[SerializeField]
		private UISprite fillSp;
		[SerializeField]
		private float fillTotalTime;
		[SerializeField]
		private bool reverse;
		[SerializeField]
		private TimeLineVideoCtrlSceneChanger timelineVideoSceneChanger;
	
		private UIPanel thisPanel;

		bool bIsTouch = false;
		bool bIsPress = false;
		
		float timePer = 0;
		void OnEnable ()
		{
				
				if (thisPanel == null) {
						thisPanel = GetComponent<UIPanel> ();
				}
				bIsPress = false;
				// Press and release are accepted from each enable until Success runs.
				bIsTouch = true;
				if (reverse) {
						fillSp.fillAmount = 1.0f;
				} else {
					fillSp.fillAmount = 0f;
				}
				
				thisPanel.alpha = 1.0f;
				
				// The fill per second; Update scales it by each frame's deltaTime. With
				// fillTotalTime 2 it is 0.5.
				timePer = 1.0f / fillTotalTime;
		}
		
		void OnDisable ()
		{
				
				
				// The fill is checked only at disable time, so a finished fill leaves no popup and
				// an unfinished one always raises it.
				if (reverse) {
						if(fillSp.fillAmount > 0) {
                            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
							timelineVideoSceneChanger.StopTimeLine();
						}
				} else {
						if(fillSp.fillAmount < 1) {
	                        Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
							timelineVideoSceneChanger.StopTimeLine();
						}
				}
		}

		// Update is called once per frame
		void Update ()
		{
				
				if (bIsPress == false)
						return;
				
				
				if (reverse == true) {
						fillSp.fillAmount -= timePer * Time.deltaTime;
						
						if (fillSp.fillAmount <= 0) {
								Success ();
						}
				} else {
						fillSp.fillAmount += timePer * Time.deltaTime;
				
						if (fillSp.fillAmount >= 1) {
								Success ();
						}
				}
		}
		
		/// <summary>
		/// The panel is made invisible rather than deactivated, so OnDisable does not run here.
		/// </summary>
		void Success ()
		{
				bIsTouch = false;
				thisPanel.alpha = 0;
				
		}

		public void OnPressBtn ()
		{
				
				if (!bIsTouch)
						return;
				
				bIsPress = true;
				
		}
		
		/// <summary>
		/// Releasing only stops the fill; the progress made so far is kept for the next press.
		/// </summary>
		public void OnReleaseBtn ()
		{
				
				if (!bIsTouch)
						return;
				
				bIsPress = false;
				//뗐을시
		}
}
