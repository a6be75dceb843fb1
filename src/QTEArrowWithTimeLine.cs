/*
 * Detects a horizontal swipe from raw touch input. When the swipe's side matches dir, it shows the
 * qteFill object and hides this panel. A touch that ends at least 50 pixels right of where it
 * began counts as Right, and any other ending counts as Left. If the object is disabled without a
 * matching swipe, the timeline scene changer is stopped if one is assigned, and the Failed popup
 * opens.
 */
using UnityEngine;
using UnityEngine.Playables;
using DigitalRubyShared;

public class QTEArrowWithTimeLine : MonoBehaviour
{

	[SerializeField]
	private PlayableDirector playableDirector;

	[SerializeField]
	private SwipeGestureRecognizerDirection dir;

	[SerializeField]
	private QTEArrowFillAmount qteFill;


	private UIPanel thisPanel;

	private SwipeGestureRecognizer swipe;

	private bool bIsTouched;
	private bool bIsSwipe;

	private Vector2 originPos;
	private Vector2 endPos;

    [SerializeField]
    TimeLineVideoCtrlSceneChanger timelineVideoSceneChanger;

	// Use this for initialization

	void OnEnable()
	{
		if (thisPanel == null && GetComponent<UIPanel>() != null) {
			thisPanel = GetComponent<UIPanel>();
		}

		if (thisPanel != null) {
			thisPanel.alpha = 1f;
		}
		bIsTouched = false;
		bIsSwipe = false;

	}

	private void Update()
	{

		if (!this.gameObject.activeSelf) {
			return;
		}
		// originPos is taken from finger 0 at Began. bIsTouched makes a release with no recorded
		// start return early.
		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) {
			bIsTouched = true;
			originPos = Input.GetTouch (0).position;
		}
		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended) {
			if(!bIsTouched)
			{
				return;
			}
			endPos = Input.GetTouch (0).position;

			// For example, a touch from x=100 to x=160 gives 60, which is Right. Ending at x=120
			// gives 20, which falls to the Left branch, as does any leftward move.
			if(endPos.x - originPos.x >= 50f)
			{
				if( dir == SwipeGestureRecognizerDirection.Right)
				{
					Debug.Log("Right");
					bIsSwipe = true;
					qteFill.gameObject.SetActive(true);
					thisPanel.alpha = 0f;
				}
			}
			else
			{
				if( dir == SwipeGestureRecognizerDirection.Left)
				{
					Debug.Log("Left");
					bIsSwipe = true;
					qteFill.gameObject.SetActive(true);
					thisPanel.alpha = 0f;
				}
			}
		}



	}


	void OnDisable()
	{
		if(!bIsSwipe)
		{
            if (timelineVideoSceneChanger != null)
            {
                timelineVideoSceneChanger.StopTimeLine();
            }

            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
			
            
        }

        FingersScript.Instance.RemoveGesture(swipe);
		swipe = null;
	}


	void Swipe_Updated(GestureRecognizer gesture)
	{
		if (gesture.State == GestureRecognizerState.Ended) {
			SwipeGestureRecognizer swipeGesture = gesture as SwipeGestureRecognizer;

			Debug.Log(swipeGesture.Direction);

			
		}
	}
}
