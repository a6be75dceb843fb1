/*
 * Runs a list of QTEs against one timeline. Start polls the director every frame, and when its
 * time reaches the current item's eventPlayTime it slows time to 0.2 and opens the QTE window.
 * SetSuccess restores normal time and moves to the next item. SetFailed stops the timeline, shows
 * failedMsg and ends the polling. The joystick is hidden for the run and shown again once every
 * item has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Playables;

public class QTESetTimelineList : MonoBehaviour
{
		[SerializeField]
		private PlayableDirector mainDirector;
	
		[SerializeField]
		private List<QTEItem> qteItemList = new List<QTEItem> ();
	
		public EventDelegate onSuccessed;
        public EventDelegate onFailed;
		[SerializeField]
		private string failedMsg;
		public int idx;
		
		IEnumerator Start ()
		{
				Singleton<HeroChecker>.Instance.MoviePlayWithJoyVisibleOff ();
				
				idx = 0;
				
				while (gameObject.activeSelf) {
						// A time scale of 0.2 marks an open QTE. The loop waits until SetSuccess
						// sets it back to 1, which keeps each item from opening its window twice.
						if (mainDirector.state == PlayState.Paused || Time.timeScale.Equals (0.2f)) {
								yield return null;
						} else {
								
								if (idx >= qteItemList.Count) {
										break;
								}
								
								if (mainDirector.time >= qteItemList [idx].eventPlayTime) {
										Time.timeScale = 0.2f;
										Singleton_PrefabUI<QTEController>.instance.OpenWindow (qteItemList [idx].QTEDelay, onSuccessed, onFailed);
								} else {
										yield return null;
								}
						}
				}
				Singleton<HeroChecker>.Instance.MoviePlayWithJoyVisibleOn ();
		}
		
		public void SetSuccess ()
		{
				Debug.Log ("SetSuccess");
				
				Time.timeScale = 1;
				
                idx++;
		}
		
		public void SetFailed ()
		{
				Debug.LogError ("SetFailed");
				
				mainDirector.Stop ();
				Time.timeScale = 1;
				Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow (failedMsg, FailedType.Charlie);	
				
				// This ends Start before it reaches MoviePlayWithJoyVisibleOn, so after a failure
				// the joystick is not shown again here.
				StopAllCoroutines ();
		}
}

/// <summary>
/// One QTE entry: the timeline time in seconds at which it fires, and the delay passed to
/// QTEController.
/// </summary>
[System.Serializable]
internal class QTEItem
{
		public float eventPlayTime;
		public float QTEDelay;
}
