/*
 * Runs a right-swipe QTE tied to a timeline. A swipe recognizer registered with FingersScript only
 * counts once TimeLinePause has set bIsPause, and a right swipe then shows the success sprite. If
 * the object is disabled without a counted swipe, the director is stopped, failedDisableObjs are
 * hidden, the Failed popup opens, and the director's object and this object are deactivated.
 * TimeLinePauseEvent pauses the director for a one-second window and applies the same failure
 * steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Playables;
using DigitalRubyShared;

public class QTEArrowSync : MonoBehaviour
{
	private bool bIsInit = false;

	private UIPanel panel;

	[SerializeField]
	private GameObject sprite;

	[SerializeField]
	private PlayableDirector director;

	private bool bIsPause = false;

	[SerializeField]
	private float btnCheckTime = 3f;

	private bool bIsTouched = false;

	private SwipeGestureRecognizer swipe;

	[SerializeField]
	private GameObject[] failedDisableObjs;

	void Awake()
	{
		Init ();
	}
	
	void Start ()
	{
		Init ();
	}

	/// <summary>
	/// Awake, Start and OnEnable all call this. The bIsInit guard lets only the first call fetch
	/// the panel and register the gesture, so the swipe is added to FingersScript once per
	/// instance.
	/// </summary>
	private void Init()
	{
		if (bIsInit) {
			return;
		}

		bIsInit = true;

		panel = GetComponent<UIPanel> ();

		bIsTouched = false;



		swipe = new SwipeGestureRecognizer();
		swipe.Direction = SwipeGestureRecognizerDirection.Right;
		swipe.MinimumDistanceUnits = 0.2f;
		swipe.StateUpdated += Swipe_StateUpdated;
		swipe.DirectionThreshold = 1.0f;

		FingersScript.Instance.AddGesture(swipe);

		Debug.Log (swipe);
	}
	
	private void Swipe_StateUpdated(GestureRecognizer gesture)
	{
		// Swipes before TimeLinePause are ignored, so early input cannot succeed.
		if (!bIsPause) {
			return;
		}

		Debug.LogWarning ("Arrow Touch : " + gesture.State);


		// Ended and Failed are both accepted, and only EndDirection decides. The bIsTouched guard
		// shows the success sprite at most once per enable.
		if (gesture.State == GestureRecognizerState.Ended || gesture.State == GestureRecognizerState.Failed) {
			SwipeGestureRecognizer swipeGesture = gesture as SwipeGestureRecognizer;

            Debug.LogWarning("Arrow Touch Ended ### / " + swipeGesture.EndDirection);

			if (swipeGesture.EndDirection == SwipeGestureRecognizerDirection.Right) {
				
				if(bIsTouched)
				{
					return;
				}

				bIsTouched = true;

				sprite.SetActive(true);

			}
		}
		
	}

	void OnEnable()
	{
		if( !bIsInit)
		{
			Init();
		}

		if (panel != null) {
			panel.alpha = 1f;
		}

		// Every enable resets both flags, so a new run needs a new pause and a new swipe.
		bIsTouched = false;
		bIsPause = false;
	}

	void OnDisable()
	{
		if (sprite != null) {
			sprite.SetActive(false);
		}

		// With no counted swipe, turning off counts as a failure.
		if(!bIsTouched)
		{
			director.Stop();

			if(failedDisableObjs != null && failedDisableObjs.Length > 0)
			{
				for(int i = 0 ; i < failedDisableObjs.Length; i++)
				{
					if(failedDisableObjs[i] != null)
					{
						failedDisableObjs[i].SetActive(false);
					}
				}
			}

            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
            director.gameObject.SetActive(false);
			this.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Removes the gesture registered in Init from FingersScript when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (swipe != null)
		{
			FingersScript.Instance.RemoveGesture(swipe);
		}
	}

	public void TimeLinePause()
	{
		bIsPause = true;
	}


	IEnumerator TimeLinePauseEvent()
	{
		if (director != null) {
			director.Pause();
		}
		
		bIsPause = true;
		
		// The player gets one second after the director pauses. bIsPause is then cleared, so
		// swipes after the window no longer count.
		yield return YieldInstructionCache.WaitForSeconds(1f);
		
		bIsPause = false;
		
		if(!bIsTouched)
		{
			director.Stop();

			if(failedDisableObjs != null && failedDisableObjs.Length > 0)
			{
				for(int i = 0 ; i < failedDisableObjs.Length; i++)
				{
					if(failedDisableObjs[i] != null)
					{
						failedDisableObjs[i].SetActive(false);
					}
				}
			}

            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
            director.gameObject.SetActive(false);
        }
	}

}
