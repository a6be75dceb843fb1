using UnityEngine;

/// <summary>
/// Trigger version of the story check, which also fires an "Action" trigger on the chosen
/// animators.
/// </summary>
public class TriggerEventsWithStoryCheck : BaseEvent
{
	[SerializeField]
	private StoryActiveObjs firstStoryObjs;

	[SerializeField]
	private StoryActiveObjs secondStoryObjs;

	private StoryActiveObjs temp;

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
		// The set is chosen at entry time from the current second-story flag.
		if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
		{
			temp = firstStoryObjs;
		}
		else
		{
			temp = secondStoryObjs;
		}
		if (temp.activeColliders != null && temp.activeColliders.Length > 0)
		{
			for (int i = 0; i < temp.activeColliders.Length; i++)
			{
				if (temp.activeColliders[i] != null)
				{
					temp.activeColliders[i].enabled = true;
				}
			}
		}
		if (temp.activeObjs != null && temp.activeObjs.Length > 0)
		{
			for (int j = 0; j < temp.activeObjs.Length; j++)
			{
				if (temp.activeObjs[j] != null)
				{
					temp.activeObjs[j].SetActive(true);
				}
			}
		}
		if (temp.activeAnimators != null && temp.activeAnimators.Length > 0)
		{
			for (int k = 0; k < temp.activeAnimators.Length; k++)
			{
				if (temp.activeAnimators[k] != null)
				{
					temp.activeAnimators[k].enabled = true;
					// Animators with no parameters are enabled only.
					if (temp.activeAnimators[k].parameterCount <= 0)
					{
						continue;
					}
					// SetTrigger is called only when an "Action" parameter exists, which avoids
					// warnings on controllers that lack it; the first match ends the search.
					for (int l = 0; l < temp.activeAnimators[k].parameterCount; l++)
					{
						if (temp.activeAnimators[k].parameters[l].name.Equals("Action"))
						{
							temp.activeAnimators[k].SetTrigger("Action");
							break;
						}
					}
				}
			}
		}
		if (temp.disableColliders != null && temp.disableColliders.Length > 0)
		{
			for (int m = 0; m < temp.disableColliders.Length; m++)
			{
				if (temp.disableColliders[m] != null)
				{
					temp.disableColliders[m].enabled = false;
				}
			}
		}
		// Objects are disabled last, after colliders and animators, so an animator or collider on
		// an object in this list has already been switched before the object goes inactive.
		if (temp.disableObjs == null || temp.disableObjs.Length <= 0)
		{
			return;
		}
		for (int n = 0; n < temp.disableObjs.Length; n++)
		{
			if (temp.disableObjs[n] != null)
			{
				temp.disableObjs[n].SetActive(false);
			}
		}
	}
}
