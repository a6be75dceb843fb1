/*
 * Lets the player slide moveTarget along its local z axis with a long press and a drag, and keeps
 * the interaction icon and hero controls in step with where the object is seen from. Start
 * registers a long-press recognizer with FingersScript and registers the object with EventMgr.
 * Update then runs RayObject every frame while the object's collider is enabled. The gesture
 * handler starts the MoveTrans coroutine, and the bIsMove flag holds off new moves and the hero
 * checks until that coroutine ends. Once moveCount reaches zero, the listed objects are switched,
 * the object leaves EventMgr and the component disables itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DigitalRubyShared;

public class SwipeAnimObjEvent : MonoBehaviour
{

	#region SerializeField
	[SerializeField]
	private AudioClip moveSound =null;
	#endregion SerializeField
	/// <summary>
	/// Set in Start only when an AudioSource sits on the same GameObject. MoveTrans plays moveSound
	/// only when both this and the clip are present.
	/// </summary>
	AudioSource moveAudio;


	/// <summary>
	/// Passed to EventMgr.VisibleOutline when target is visible within 5 units.
	/// </summary>
	public eTouchIcon touchIcon = eTouchIcon.e_Throw;
	/// <summary>
	/// True while MoveTrans runs. It blocks a second move, the long-press handler and the
	/// camera-based hero checks in RayObject.
	/// </summary>
	private bool bIsMove = false;

	private SwipeGestureRecognizer swipe;
	private LongPressGestureRecognizer longPress;

	/// <summary>
	/// Layers 10, 16 and 17 only; the ray toward target ignores everything else.
	/// </summary>
	private int heroMask = 1 << 17 | 1 << 16 | 1 << 10;
	[SerializeField]
	private Transform moveTarget = null;
	[SerializeField]
	private Transform target = null;
	/// <summary>
	/// Maximum length of the camera-forward raycasts used for hit tests on this object.
	/// </summary>
	[SerializeField]
	private float distance;
	[SerializeField]
	private Camera rayCamera = null;



	private bool isHit = false;
	private RaycastHit hit;
	private Vector3 lookDir = Vector3.zero;
	protected RaycastHit rayHit;
	protected bool hitCheck = false;
	private bool moveRay = false;
	private RaycastHit moveHit;
	/// <summary>
	/// Set when a press Begins while the camera ray is on this object. It is cleared on Ended or
	/// once a move starts, so an Executing drag only counts if its press began on the object.
	/// </summary>
	private bool bIsLongPress = false;

	/// <summary>
	/// Counts down once per finished move. The completion work runs when it reaches zero, so three
	/// moves with the starting value.
	/// </summary>
	private int moveCount = 3;


	void Start()
	{
		// Returning here skips creating the gesture and caching thisCol, so Update exits every
		// frame and the object never reacts.
		if (rayCamera == null)
		{
			Debug.LogError("RayCamera is NULL");
			return;
		}
		longPress = new LongPressGestureRecognizer();
		longPress.MinimumNumberOfTouchesToTrack = 1;
		// The press must be held for half a second before the recognizer reports Began.
		longPress.MinimumDurationSeconds = 0.5f;
		longPress.StateUpdated += LongPress_StateUpdated;
		FingersScript.Instance.AddGesture(longPress);

		bIsMove = false;

		if (gameObject.GetComponent<AudioSource>() != null)
		{
			moveAudio = gameObject.GetComponent<AudioSource>();
		}	

		// Undone by RemoveNormalEvents in MoveTrans after the final move.
		Singleton<EventMgr>.Instance.AddNormalEvent(gameObject);
		// Without a collider thisCol stays null and Update does nothing.
		if (this.GetComponent<Collider>() != null)
		{
			thisCol = this.GetComponent<Collider>();
		}
	}

	void OnDestroy()
	{
		moveSound = null;
		moveAudio = null;
		// Each gesture is removed from the shared FingersScript instance before its reference is
		// dropped.
		if (swipe != null)
		{
			FingersScript.Instance.RemoveGesture(swipe);
			swipe = null;
		}

		if (longPress != null)
		{
			FingersScript.Instance.RemoveGesture(longPress);
			longPress = null;
		}

		moveTarget = null;
		target = null;
		rayCamera = null;
		moveEndedActiveObjs = null;
		moveEndedDisableObjs = null;
	}


	[SerializeField]
	private GameObject[] moveEndedActiveObjs = null;
	[SerializeField]
	private GameObject[] moveEndedDisableObjs = null;

	private Collider thisCol = null;

	void Update()
	{
		if (thisCol == null)
		{
			return;
		}

		// Disabling the collider pauses both the icon updates and the hero checks, not just
		// touches.
		if (!thisCol.enabled)
		{
			return;
		}
		
		RayObject();
	}

	public virtual void RayObject()
	{
		if(!gameObject.activeSelf)
		{
			Singleton<EventMgr>.Instance.OffSetIcon(gameObject);
			return;
		}


		// The ray is 10 units long but the outline needs 5. Example: target 7 units away with
		// nothing between gives an eye icon. Target 12 away is out of reach, so OffSetIcon runs
		// unless another masked collider lies within 10.
		lookDir = target.transform.position - transform.position;
		lookDir.Normalize();

		hitCheck = Physics.Raycast(transform.position, lookDir, out rayHit, 10f, heroMask);

		if (hitCheck)
		{
			if (rayHit.collider.gameObject.Equals(target.gameObject))
			{
				if (Vector3.Distance(transform.position, target.transform.position) <= 5f)
				{
					Singleton<EventMgr>.Instance.VisibleOutline(gameObject, touchIcon);
				}
				else
				{
					Singleton<EventMgr>.Instance.SetEyeIcon(gameObject);
				}
			}
			else
			{
				Singleton<EventMgr>.Instance.SetEyeIcon(gameObject);
			}
		}
		else 
		{
			Singleton<EventMgr>.Instance.OffSetIcon(gameObject);
		}

		if (bIsMove)
		{
			return;
		}

		// The hero checks happen only with the camera within 5 units. Otherwise HeroChecker is not
		// called and keeps whatever it was last given. The second argument is false only while the
		// camera's forward ray hits this object.
		if (Vector3.Distance(transform.position, rayCamera.transform.position) <= 5f)
		{
			moveRay = Physics.Raycast(rayCamera.transform.position, rayCamera.transform.forward, out moveHit, distance);
			if (moveRay)
			{
				if (moveHit.collider.gameObject.Equals(gameObject))
				{
					Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, false, true);
				}
				else
				{
					Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
				}
			}
			else
			{
				Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
			}
		}
		

		
	}


	#region PrivateMethod	
	private bool RaycastCheck()
	{
		return false;
	}

	/// <summary>
	/// World-space distance, inclusive: a distance exactly equal to minDistance returns true.
	/// </summary>
	private bool DistanceCheck(Transform obj, float minDistance)
	{
		float distance = Vector3.Distance(obj.position, transform.position);
		if (distance <= minDistance)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// localPosition is relative to each transform's parent, so this is a real distance only when
	/// both share a parent.
	/// </summary>
	private bool DistanceLocalCheck(Transform obj, float minDistance)
	{
		float distance = Vector3.Distance(obj.localPosition, transform.localPosition);
		if (distance <= minDistance)
		{
			return true;
		}

		return false;
	}



	float GetDistanceWorld(Transform obj)
	{
		return Vector3.Distance(obj.position, transform.position);
	}

	float GetDistanceLocal(Transform obj)
	{
		return Vector3.Distance(obj.localPosition, transform.localPosition);
	}

	#endregion PrivateMethod	

	/// <summary>
	/// The ray is cast from the camera centre along its forward axis, not from the touch point.
	/// Ended clears bIsLongPress before the ray test, so a release off the object still resets it.
	/// </summary>
	private void LongPress_StateUpdated(DigitalRubyShared.GestureRecognizer gesture)
	{
		if (bIsMove)
		{
			return;
		}

		if (gesture.State == GestureRecognizerState.Ended)
		{
			bIsLongPress = false;
		}

		isHit = Physics.Raycast(rayCamera.transform.position, rayCamera.transform.forward, out hit, distance);

		if (isHit)
		{

			if (hit.collider.gameObject.Equals(gameObject))
			{
				if (gesture.State == GestureRecognizerState.Began)
				{
					bIsLongPress = true;
				}

				if (gesture.State == GestureRecognizerState.Ended)
				{
					bIsLongPress = false;
				}

				if (gesture.State == GestureRecognizerState.Executing)
				{
					if(!bIsLongPress)
					{
						return;
					}

					// The axis depends on input mode. In joystick mode, VelocityY of 10 or more
					// triggers; otherwise VelocityX of -10 or less does. For example, VelocityX
					// -12 with no joystick starts a Left move. Both branches move the same way.
					if (Singleton<UserInfo>.Instance.bIsJoyStick)
					{
						if (longPress.VelocityY >= 10f && !bIsMove)
						{
							StartCoroutine(MoveTrans(1f, SwipeGestureRecognizerDirection.Left));
							bIsLongPress = false;
						}
					}
					else
					{
						if (longPress.VelocityX <= -10f && !bIsMove)
						{
							StartCoroutine(MoveTrans(1f, SwipeGestureRecognizerDirection.Left));
							bIsLongPress = false;
						}
					}
				}
			}
		}
		else
		{
			return;
		}
	}

	private void Swipe_StateUpdated(DigitalRubyShared.GestureRecognizer gesture)
	{
		isHit = Physics.Raycast(rayCamera.transform.position, rayCamera.transform.forward, out hit, distance);

		if (isHit)
		{

			if (hit.collider.gameObject.Equals(gameObject))
			{
				Debug.LogError("This");
				SwipeGestureRecognizer swipe = gesture as SwipeGestureRecognizer;
				// Only a swipe that ends Left and lands on this object starts a move.
				if (swipe.State == GestureRecognizerState.Ended)
				{
					if (swipe.EndDirection == SwipeGestureRecognizerDirection.Left)
					{
						if (!bIsMove)
						{
							StartCoroutine(MoveTrans(1f, swipe.EndDirection));
						}
					}
				}
			}
		}
		else
		{
			return;
		}
	}




	/// <summary>
	/// delay is used as the duration, the step length and the lerp rate. With delay 1, targetPos is
	/// 1 unit back on z, and each frame covers a deltaTime fraction of the gap. After about one
	/// second roughly 63% of the step is covered, and there is no final snap to targetPos.
	/// </summary>
	IEnumerator MoveTrans(float delay, SwipeGestureRecognizerDirection dir)
	{
		bIsMove = true;

		if (moveAudio != null && moveSound != null)
		{
			moveAudio.clip = moveSound;
			moveAudio.Play();
		}

		float StartTime = Time.time;
		// The extra deltaTime keeps the loop running for one more frame.
		float EndTime = StartTime + delay + Time.deltaTime;

		Vector3 currentPos = moveTarget.localPosition;
		Vector3 targetPos = moveTarget.localPosition;

		if (dir == SwipeGestureRecognizerDirection.Left)
		{
			targetPos.z -= delay;
		}

		if (dir == SwipeGestureRecognizerDirection.Right)
		{
			targetPos.z += delay;
		}

	
		while (true)
		{
			moveTarget.localPosition = Vector3.Lerp(moveTarget.localPosition, targetPos, Time.deltaTime*delay);

			if (EndTime <= Time.time)
			{
				break;
			}
			yield return null;
		}
		
		// One more frame passes before the count and completion work.
		yield return null;

		// Each move starts from the current localPosition, so the moves stack along z.
		moveCount--;
		if(moveCount <= 0)
		{
			if (moveEndedActiveObjs != null && moveEndedActiveObjs.Length > 0)
			{
				for (int i = 0; i < moveEndedActiveObjs.Length; i++)
				{
					if (moveEndedActiveObjs[i] != null)
					{
						moveEndedActiveObjs[i].SetActive(true);
					}
				}
			}

			if (moveEndedDisableObjs != null && moveEndedDisableObjs.Length > 0)
			{
				for (int i = 0; i < moveEndedDisableObjs.Length; i++)
				{
					if (moveEndedDisableObjs[i] != null)
					{
						moveEndedDisableObjs[i].SetActive(false);
					}
				}
			}
			Singleton<EventMgr>.Instance.OffSetIcon(this.gameObject);
			Singleton<EventMgr>.Instance.RemoveNormalEvents(this.gameObject);
			FingersScript.Instance.RemoveGesture(longPress);
			// Disabling the component stops Update and so stops RayObject.
			this.enabled = false;
		}

		// Reset even on the final move, after the component is disabled.
		bIsMove = false;
	}


}
