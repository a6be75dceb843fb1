/*
 * After eventPlayTime seconds the timeline is paused and the QTE window opens with QTEDelay and
 * both callbacks. SetSuccess resumes the timeline at normal time scale. SetFailed flashes a red
 * overlay and keeps the timeline paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Playables;

public class QTESetTimeline : MonoBehaviour
{
	
		[SerializeField]
		private PlayableDirector director;
		[SerializeField]
		private float eventPlayTime;
		[SerializeField]
		private float QTEDelay;
                                        
		public EventDelegate onSuccessed;
        public EventDelegate onFailed;

		IEnumerator Start ()
		{
				yield return YieldInstructionCache.WaitForSeconds(eventPlayTime);
				
				director.Pause ();
				
				Singleton_PrefabUI<QTEController>.instance.OpenWindow (QTEDelay, onSuccessed, onFailed);
		}
		
		public void SetSuccess ()
		{
				Debug.Log ("SetSuccess");
				director.Resume ();
				// This resets time scale to 1 even though nothing in this class lowered it.
				Time.timeScale = 1;
		}
		
		public void SetFailed ()
		{
				Debug.Log ("SetFailed");
				Singleton_PrefabUI<PopUpUITweenAlpha>.instance.OpenWindow (Color.red, 0.5f, 10f);
				director.Pause ();	
		}
}
