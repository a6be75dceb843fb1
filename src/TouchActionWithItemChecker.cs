/*
 * Runs a touch action only when the player holds checkItemName. If the item list is null or lacks
 * the item, a subtitle in the player's sub-language is shown and ItemNullActiveObj appears for
 * about three seconds. On success, base.TouchEvent runs and the object's own collider is disabled.
 * Then the listed objects, BaseEvent components and colliders are switched, and each listed
 * animator is enabled and given the "Action" trigger if it declares one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 아이템이 있는지 확인 후 터치가 가능한 스크립트.
/// </summary>
public class TouchActionWithItemChecker : BaseEvent
{

	/// <summary>
	/// When left empty, TouchEvent returns at once, with no action and no error message.
	/// </summary>
	[SerializeField]
	private string checkItemName = string.Empty;
	[SerializeField]
	private GameObject[] activeObjs = null;
	[SerializeField]
	private GameObject[] disableObjs = null;
	[SerializeField]
	private BaseEvent[] activeEvents = null;
	[SerializeField]
	private BaseEvent[] disableEvents = null;
	[SerializeField]
	private Collider[] activeColliders = null;
	[SerializeField]
	private Collider[] disableColliders = null;
	[SerializeField]
	private Animator[] activeAnimators = null;
	[SerializeField]
	private GameObject ItemNullActiveObj = null;

	/// <summary>
	/// Used for KOR and for any language not matched in CheckItemNullEvent.
	/// </summary>
	[SerializeField, TextArea]
	private string errorMsg = string.Empty;
	[SerializeField, TextArea]
	private string errorEngMsg = string.Empty;
	[SerializeField, TextArea]
	private string errorChnMsg = string.Empty;
	[SerializeField, TextArea]
	private string errorJapMsg = string.Empty;


	public override void OnDestroy()
	{
		base.OnDestroy();

		activeObjs = null;
		disableObjs = null;

		activeEvents = null;
		disableEvents = null;

		activeColliders = null;
		disableColliders = null;

		activeAnimators = null;
		ItemNullActiveObj = null;

	}

    public override void TouchEvent()
    {
		if (string.IsNullOrEmpty(checkItemName))
		{
			return;
		}

		// A null list and a missing item take the same path.
		if (Singleton<UserInfo>.Instance.ItemList == null)
		{
			StartCoroutine(CheckItemNullEvent());
			return;
		}

		if (!Singleton<UserInfo>.Instance.ItemList.Contains(checkItemName))
		{
			StartCoroutine(CheckItemNullEvent());
			return;
		}
		// base.TouchEvent runs only on the success path.
		base.TouchEvent();

		Debug.Log("TouchEvent");

		// activeColliders is applied after this line, so listing this object's own collider there
		// re-enables it.
		if(GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = false;
		}
	

		if (activeObjs != null && activeObjs.Length > 0)
		{
			for (int i = 0; i < activeObjs.Length; i++)
			{
				if (activeObjs[i] != null)
				{
					activeObjs[i].SetActive(true);
				}
			}
		}

		if (disableObjs != null && disableObjs.Length > 0)
		{
			for (int i = 0; i < disableObjs.Length; i++)
			{
				if (disableObjs[i] != null)
				{
					disableObjs[i].SetActive(false);
				}
			}
		}


		// This toggles the component's enabled flag, not the GameObject's active state.
		if (activeEvents != null && activeEvents.Length > 0)
		{
			for (int i = 0; i < activeEvents.Length; i++)
			{
				if (activeEvents[i] != null)
				{
					activeEvents[i].enabled = true;
				}
			}
		}

		if (disableEvents != null && disableEvents.Length > 0)
		{
			for (int i = 0; i < disableEvents.Length; i++)
			{
				if (disableEvents[i] != null)
				{
					disableEvents[i].enabled = false;
				}
			}
		}


		if (activeColliders != null && activeColliders.Length > 0)
		{
			for (int i = 0; i < activeColliders.Length; i++)
			{
				if (activeColliders[i] != null)
				{
					activeColliders[i].enabled = true;
				}
			}
		}

		if (disableColliders != null && disableColliders.Length > 0)
		{
			for (int i = 0; i < disableColliders.Length; i++)
			{
				if (disableColliders[i] != null)
				{
					disableColliders[i].enabled = false;
				}
			}
		}

		if (activeAnimators != null && activeAnimators.Length > 0)
		{
			for (int i = 0; i < activeAnimators.Length; i++)
			{
				if (activeAnimators[i] != null)
				{
					activeAnimators[i].enabled = true;
				}

				// The parameter scan limits SetTrigger to animators that declare "Action".
				// Animators without it are only enabled.
				if (activeAnimators[i] != null && activeAnimators[i].parameters.Length > 0)
				{
					for (int j = 0; j < activeAnimators[i].parameters.Length; j++)
					{
						if (activeAnimators[i].parameters[j].name.Equals("Action"))
						{
							activeAnimators[i].SetTrigger("Action");
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each failed touch starts a new coroutine. Example: touches at 0 s and 2 s. The first
	/// coroutine hides ItemNullActiveObj at about 3 s, even though the second one is still counting
	/// toward 5 s.
	/// </summary>
	IEnumerator CheckItemNullEvent()
	{
		Debug.LogError("CheckItemNullEvent");

		switch(Singleton<UserInfo>.Instance.GetSubLanguage())
		{
			case eLanguage.KOR:
				{
					Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, errorMsg, 0.5f, 2f, 30);
				}
				break;

			case eLanguage.ENG:
				{
					Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, errorEngMsg, 0.5f, 2f, 30);
				}
				break;

			case eLanguage.CHN:
				{
					Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, errorChnMsg, 0.5f, 2f, 30);
				}
				break;

			case eLanguage.JAP:
				{
					Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, errorJapMsg, 0.5f, 2f, 30);
				}
				break;

			default:
				{
					Singleton_PrefabUI<UISubController>.instance.OpenWindow(SubType.sub_Bottom, errorMsg, 0.5f, 2f, 30);
				}
				break;
		}

		

		Material mat = null;
		if(ItemNullActiveObj != null)
		{
			ItemNullActiveObj.SetActive(true);
		}


		float StartTime = Time.time;
		float delayTime = 3f;
		float EndTime = StartTime+delayTime;

		float clampVal = 0;

		while(true){
			// Falls linearly from 1 to 0 over the delay; for example, 1.5 s in gives 0.5.
			clampVal = Mathf.Clamp((EndTime - Time.time) / delayTime, 0, 1); 

			if(mat != null)
			{
				mat.SetFloat("Rim Size", clampVal);
			}

			// The strict comparison ends the loop on the first frame after the three seconds pass.
			if(EndTime < Time.time)
			{
				if(ItemNullActiveObj != null)
				{
					ItemNullActiveObj.SetActive(false);
				}
				break;
			}
			yield return null;
		}
		
	}

}
