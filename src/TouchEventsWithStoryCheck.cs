using UnityEngine;

/// <summary>
/// Touch-activated event that applies one of two object sets, picked by the second-story flag at
/// the moment of the touch.
/// </summary>
public class TouchEventsWithStoryCheck : BaseEvent
{
	[SerializeField]
	private StoryActiveObjs firstStoryObjs;

	[SerializeField]
	private StoryActiveObjs secondStoryObjs;

	private StoryActiveObjs temp;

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
	/// Once touched, the object no longer reports itself as a highlight target.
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
		// Disabling this collider and setting bIsTouched makes the touch effectively one-shot.
		if (ThisCol != null)
		{
			ThisCol.enabled = false;
		}
		bIsTouched = true;
		NormalMaterial();
		// The story flag is read at touch time, not at start, so a chapter change before the touch
		// is honoured.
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
			for (int m = 0; m < temp.activeAnimators.Length; m++)
			{
				if (temp.activeAnimators[m] == null)
				{
					continue;
				}
				temp.activeAnimators[m].enabled = true;
				// "Action" is triggered only on animators that declare it.
				for (int n = 0; n < temp.activeAnimators[m].parameterCount; n++)
				{
					if (temp.activeAnimators[m].parameters[n].name.Equals("Action"))
					{
						temp.activeAnimators[m].SetTrigger("Action");
						break;
					}
				}
			}
		}
		if (temp.disableColliders != null && temp.disableColliders.Length > 0)
		{
			for (int k = 0; k < temp.disableColliders.Length; k++)
			{
				if (temp.disableColliders[k] != null)
				{
					temp.disableColliders[k].enabled = false;
				}
			}
		}
		// Early return only skips the last step; every earlier list has already been applied. Null
		// entries in any list are skipped.
		if (temp.disableObjs == null || temp.disableObjs.Length <= 0)
		{
			return;
		}
		for (int l = 0; l < temp.disableObjs.Length; l++)
		{
			if (temp.disableObjs[l] != null)
			{
				temp.disableObjs[l].SetActive(false);
			}
		}
	}
}
