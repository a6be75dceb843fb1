/*
 * Applies one of two serialized object sets each time a collider tagged "Hero" or "hero" enters.
 * The set is picked by the user's second-story flag: false selects the first set and true the
 * second. The chosen set then runs the same five steps in this order: enable colliders, activate
 * objects, enable animators and fire "Action", disable colliders, deactivate objects. Unlike the
 * touch version, there is no once-only guard and no collider is switched off, so every entry
 * repeats the steps. OnDestroy clears the arrays of both sets.
 */
using UnityEngine;

public class TriggerEventsWithStoryCheck : BaseEvent
{
	[SerializeField]
	private StoryActiveObjs firstStoryObjs;

	[SerializeField]
	private StoryActiveObjs secondStoryObjs;

	private StoryActiveObjs storyObjs;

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

	private void OnTriggerEnter(Collider col)
	{
		if (!col.tag.Equals("Hero") && !col.tag.Equals("hero"))
		{
			return;
		}
		// The set is chosen again on each entry, so a flag change between entries switches which
		// set is applied.
		if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
		{
			storyObjs = firstStoryObjs;
		}
		else
		{
			storyObjs = secondStoryObjs;
		}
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
				if (storyObjs.activeAnimators[i] != null)
				{
					storyObjs.activeAnimators[i].enabled = true;
					// An animator with no parameters is only enabled. Otherwise the scan stops at
					// the first parameter named "Action" and sets that trigger once.
					if (storyObjs.activeAnimators[i].parameterCount <= 0)
					{
						continue;
					}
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
		}
		// The disabling steps run after the enabling ones, so a collider or object listed in both
		// halves of a set ends up disabled.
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
