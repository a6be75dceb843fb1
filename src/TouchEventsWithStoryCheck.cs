/*
 * Runs a one-time touch event that applies one of two serialized object sets, chosen by the user's
 * second-story flag. TouchEvent first switches off this object's own collider and sets bIsTouched,
 * which makes TargetMaterial return false from then on, and restores the normal material. It then
 * runs five steps on the chosen set in a fixed order: enable colliders, activate objects, enable
 * animators and fire "Action", disable colliders, deactivate objects. Init runs in both Awake and
 * Start, and OnDestroy clears the arrays of both sets.
 */
using UnityEngine;

public class TouchEventsWithStoryCheck : BaseEvent
{
	[SerializeField]
	private StoryActiveObjs firstStoryObjs;

	[SerializeField]
	private StoryActiveObjs secondStoryObjs;

	private StoryActiveObjs storyObjs;

	/// <summary>
	/// Set only in TouchEvent and never cleared in this class, so it stays true for the rest of
	/// this object's life.
	/// </summary>
	private bool bIsTouched;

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
		firstStoryObjs.activeAnimators = null;
		firstStoryObjs.activeColliders = null;
		firstStoryObjs.activeObjs = null;
		firstStoryObjs.disableColliders = null;
		firstStoryObjs.disableObjs = null;
		secondStoryObjs.activeAnimators = null;
		secondStoryObjs.activeColliders = null;
		secondStoryObjs.activeObjs = null;
		secondStoryObjs.disableColliders = null;
		secondStoryObjs.disableObjs = null;
	}

	/// <summary>
	/// Once touched, this returns false whatever the base would decide; before that the base result
	/// passes through unchanged.
	/// </summary>
	public override bool TargetMaterial()
	{
		if (bIsTouched)
		{
			return false;
		}
		return base.TargetMaterial();
	}

	public override void TouchEvent()
	{
		base.TouchEvent();
		Debug.Log("TouchEventsWithStoryCheck");
		if (ThisCol != null)
		{
			ThisCol.enabled = false;
		}
		bIsTouched = true;
		NormalMaterial();
		// The set is chosen again on each call, so storyObjs follows the flag's value at the
		// moment of the touch: false picks the first set, true the second.
		if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
		{
			storyObjs = firstStoryObjs;
		}
		else
		{
			storyObjs = secondStoryObjs;
		}
		// The disabling steps run after the enabling ones, so a collider or object listed in both
		// halves of a set ends up disabled. A null or empty array skips its step, and null entries
		// are skipped.
		if (storyObjs.activeColliders != null && storyObjs.activeColliders.Length > 0)
		{
			for (int i = 0; i < storyObjs.activeColliders.Length; i++)
			{
				if (storyObjs.activeColliders[i] != null)
				{
					storyObjs.activeColliders[i].enabled = true;
				}
			}
		}
		if (storyObjs.activeObjs != null && storyObjs.activeObjs.Length > 0)
		{
			for (int i = 0; i < storyObjs.activeObjs.Length; i++)
			{
				if (storyObjs.activeObjs[i] != null)
				{
					storyObjs.activeObjs[i].SetActive(true);
				}
			}
		}
		if (storyObjs.activeAnimators != null && storyObjs.activeAnimators.Length > 0)
		{
			for (int i = 0; i < storyObjs.activeAnimators.Length; i++)
			{
				if (storyObjs.activeAnimators[i] == null)
				{
					continue;
				}
				// The animator is enabled before its parameters are checked, so the trigger is set
				// on a running animator. One with no parameters is only enabled.
				storyObjs.activeAnimators[i].enabled = true;
				// "Action" is triggered only on animators that declare it.
				for (int j = 0; j < storyObjs.activeAnimators[i].parameterCount; j++)
				{
					if (storyObjs.activeAnimators[i].parameters[j].name.Equals("Action"))
					{
						storyObjs.activeAnimators[i].SetTrigger("Action");
						break;
					}
				}
			}
		}
		if (storyObjs.disableColliders != null && storyObjs.disableColliders.Length > 0)
		{
			for (int i = 0; i < storyObjs.disableColliders.Length; i++)
			{
				if (storyObjs.disableColliders[i] != null)
				{
					storyObjs.disableColliders[i].enabled = false;
				}
			}
		}
		// Deactivation is the last step, so this early return skips nothing else.
		if (storyObjs.disableObjs == null || storyObjs.disableObjs.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < storyObjs.disableObjs.Length; i++)
		{
			if (storyObjs.disableObjs[i] != null)
			{
				storyObjs.disableObjs[i].SetActive(false);
			}
		}
	}
}
