/*
 * When a collider tagged "Hero" or "hero" enters, toggles four serialized lists in a fixed order:
 * activate objects, deactivate objects, enable animators, disable animators. Null or empty arrays
 * and null entries are skipped. There is no once-only guard, so every entry applies all four steps
 * again.
 */
using UnityEngine;

public class TriggerEvents : BaseEvent
{
	[SerializeField]
	private GameObject[] acriveObjs;

	[SerializeField]
	private GameObject[] disableObjs;

	[SerializeField]
	private Animator[] enableAnimator;

	[SerializeField]
	private Animator[] disableAnimator;

	private void Awake()
	{
		Init();
	}

	private void Start()
	{
		Init();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		acriveObjs = null;
		disableObjs = null;
		enableAnimator = null;
		disableAnimator = null;
	}

	private void OnTriggerEnter(Collider col)
	{
		// Compares the tag with == rather than Equals, but it accepts the same two spellings as
		// the sibling trigger classes.
		if (!(col.tag == "Hero") && !(col.tag == "hero"))
		{
			return;
		}
		if (acriveObjs != null && acriveObjs.Length > 0)
		{
			for (int i = 0; i < acriveObjs.Length; i++)
			{
				if (acriveObjs[i] != null)
				{
					acriveObjs[i].SetActive(true);
				}
			}
		}
		// Deactivation follows activation, so an object listed in both arrays ends inactive.
		if (disableObjs != null && disableObjs.Length > 0)
		{
			for (int j = 0; j < disableObjs.Length; j++)
			{
				if (disableObjs[j] != null)
				{
					disableObjs[j].SetActive(false);
				}
			}
		}
		if (enableAnimator != null && enableAnimator.Length > 0)
		{
			for (int k = 0; k < enableAnimator.Length; k++)
			{
				if (enableAnimator[k] != null)
				{
					enableAnimator[k].enabled = true;
				}
			}
		}
		// Disabling animators is the last step, so an animator listed in both animator arrays ends
		// disabled. The early return skips nothing else.
		if (disableAnimator == null || disableAnimator.Length <= 0)
		{
			return;
		}
		for (int l = 0; l < disableAnimator.Length; l++)
		{
			if (disableAnimator[l] != null)
			{
				disableAnimator[l].enabled = false;
			}
		}
	}
}
