/*
 * On touch, checks whether the player holds checkItem and applies one of two sets of changes. The
 * failure set runs when the item is missing, and the success set runs when it is present. Each set
 * activates and deactivates GameObjects, then enables and disables colliders. The code keeps no
 * state of its own, so either outcome repeats on every later touch.
 */
using UnityEngine;

public class TouchActionWithItem : BaseEvent
{

	[SerializeField]
	private string checkItem = string.Empty;

	[SerializeField]
	private GameObject[] successActiveObjs = null;
	[SerializeField]
	private GameObject[] successDisableObjs = null;
	[SerializeField]
	private Collider[] successActiveColliders = null;
	[SerializeField]
	private Collider[] successDisableColliders = null;

	[SerializeField]
	private GameObject[] failedActiveObjes = null;
	[SerializeField]
	private GameObject[] failedDisableObjs = null;
	[SerializeField]
	private Collider[] failedActiveColliders = null;
	[SerializeField]
	private Collider[] failedDisableColliders = null;


	public override void OnDestroy()
	{
		base.OnDestroy();
		successActiveObjs = null;
		successDisableObjs = null;

		successActiveColliders = null;
		successDisableColliders = null;

		failedActiveObjes = null;
		failedDisableObjs = null;

		failedActiveColliders = null;
		failedDisableColliders = null;
	}

	public override void TouchEvent()
	{
		// An empty item name logs an error, and neither set runs.
		if(string.IsNullOrEmpty(checkItem))
		{
			Debug.LogError("CheckItem is Empty!!!");
			return;
		}

		// The failure branch applies its four arrays and returns, so the success arrays are left
		// untouched.
		if(!Singleton<UserInfo>.Instance.ItemList.Contains(checkItem))
		{
			// Null arrays and null entries are skipped. Order matters: an object listed in both
			// the active and disable arrays ends up inactive, because the disable loop runs after.
			if (failedActiveObjes != null && failedActiveObjes.Length > 0)
			{
				for (int i = 0; i < failedActiveObjes.Length; i++)
				{
					if (failedActiveObjes[i] != null)
					{
						failedActiveObjes[i].SetActive(true);
					}
				}
			}

			if (failedDisableObjs != null && failedDisableObjs.Length > 0)
			{
				for (int i = 0; i < failedDisableObjs.Length; i++)
				{
					if (failedDisableObjs[i] != null)
					{
						failedDisableObjs[i].SetActive(false);
					}
				}
			}


			if (failedActiveColliders != null && failedActiveColliders.Length > 0)
			{
				for (int i = 0; i < failedActiveColliders.Length; i++)
				{
					if (failedActiveColliders[i] != null)
					{
						failedActiveColliders[i].enabled = true;
					}
				}
			}

			if (failedDisableColliders != null && failedDisableColliders.Length > 0)
			{
				for (int i = 0; i < failedDisableColliders.Length; i++)
				{
					if (failedDisableColliders[i] != null)
					{
						failedDisableColliders[i].enabled = false;
					}
				}
			}
			return;
		}

		// Same order as the failure branch: objects on, objects off, colliders on, colliders off.
		if (successActiveObjs != null && successActiveObjs.Length > 0)
		{
			for (int i = 0; i < successActiveObjs.Length; i++)
			{
				if (successActiveObjs[i] != null)
				{
					successActiveObjs[i].SetActive(true);
				}
			}
		}

		if (successDisableObjs != null && successDisableObjs.Length > 0)
		{
			for (int i = 0; i < successDisableObjs.Length; i++)
			{
				if (successDisableObjs[i] != null)
				{
					successDisableObjs[i].SetActive(false);
				}
			}
		}


		if (successActiveColliders != null && successActiveColliders.Length > 0)
		{
			for (int i = 0; i < successActiveColliders.Length; i++)
			{
				if (successActiveColliders[i] != null)
				{
					successActiveColliders[i].enabled = true;
				}
			}
		}

		if (successDisableColliders != null && successDisableColliders.Length > 0)
		{
			for (int i = 0; i < successDisableColliders.Length; i++)
			{
				if (successDisableColliders[i] != null)
				{
					successDisableColliders[i].enabled = false;
				}
			}
		}
	}

}
