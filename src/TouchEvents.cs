/*
 * A one-shot touch action. On touch, it marks itself touched and disables its own collider. It
 * clears its icon, restores the normal material, and switches the listed objects, BaseEvent
 * components and colliders. It fires "Action" on animators that declare it and hands any timeline
 * assets to HeroTimelineController. Objects on layer 8 are shown and hidden through EnableObject
 * and DisableObject messages instead of only SetActive. bIsTouched then makes TargetMaterial
 * return false.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchEvents : BaseEvent {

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
	private UnityEngine.Playables.PlayableAsset ActiveTimeLineAsset = null;

	[SerializeField]
	private List<UnityEngine.Playables.PlayableAsset> ListActiveTimeLineAsset = null;


	/// <summary>
	/// Set by TouchEvent and never cleared in this class.
	/// </summary>
	private bool bIsTouched = false;
	
	void Start () 
	{
		Init();
	}

	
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
		ActiveTimeLineAsset = null;

		if (ListActiveTimeLineAsset != null && ListActiveTimeLineAsset.Count > 0)
		{
			for (int i = 0; i < ListActiveTimeLineAsset.Count; i++)
			{
				if (ListActiveTimeLineAsset[i] != null)
				{
					ListActiveTimeLineAsset[i] = null;
				}
			}

			ListActiveTimeLineAsset.Clear();
		}
		ListActiveTimeLineAsset = null;
	    
	}

	/// <summary>
	/// bIsAction is reset only while ThisCol exists and is enabled. TouchEvent disables ThisCol, so
	/// re-enabling the object after a touch keeps bIsAction unless the collider was enabled first.
	/// </summary>
	private void OnEnable()
    {
		if (ThisCol != null && ThisCol.enabled)
		{
			bIsAction = false;
		}
	}

	/// <summary>
	/// Once touched, this returns false without consulting the base class.
	/// </summary>
	public override bool TargetMaterial()
	{
		if(bIsTouched)
		{
			return false;
		}

		return base.TargetMaterial();
	}

	public override void TouchEvent()
	{
		base.TouchEvent();

		Debug.Log("TouchEvent##########");
		if (ThisCol != null)
		{
			ThisCol.enabled = false;
		}
		bIsTouched = true;
		Singleton<EventMgr>.Instance.OffSetIcon(this);
		NormalMaterial();
		

		if (activeObjs != null && activeObjs.Length > 0)
		{
			for (int i = 0; i < activeObjs.Length; i++)
			{
				if (activeObjs[i] != null)
				{
					// 이동 아이템의 종류가 다수임. 
					// 스왑 아이템과 이동 아이템이 쌍을 이루는 경우가 있으며,
					// Breakable 아이템의 경우 일정 개수가 정해져 있지 않음
					// 따라서 이동 아이템은 DisableObject 라는 함수를 이용하여 숨김처리를 함
					// 지금은 8번 이동 아이템 레이어로 이동 아이템을 제어하고 있음.
					if (activeObjs[i].layer.Equals(8))
					{
						// With default SendMessage options, a component on the object must define
						// EnableObject. The object is activated first, so the message has an
						// active receiver.
						activeObjs[i].SetActive(true);
						// 이벤트 활성화는 무조건 스왑 아이템 타입이기 때문에 에이블 오브젝트를 호출
						activeObjs[i].SendMessage("EnableObject");
					}
					else
					{
						Debug.LogError(activeObjs[i].name + " / #####");
						activeObjs[i].SetActive(true);
					}
				}
			}
		}

		if (disableObjs != null && disableObjs.Length > 0)
		{
			for (int i = 0; i < disableObjs.Length; i++)
			{
				if (disableObjs[i] != null)
				{
					// Layer-8 objects are not deactivated here. They stay active, and hiding them
					// is left to whatever handles DisableObject.
					if(disableObjs[i].layer.Equals(8))
					{
						disableObjs[i].SendMessage("DisableObject");
					}
					else
					{
						disableObjs[i].SetActive(false);
					}
				}
			}
		}


		if (activeEvents != null && activeEvents.Length > 0)
		{
			for (int i = 0; i < activeEvents.Length; i++)
			{
				if (activeEvents[i] != null)
				{
					// Toggles the component's enabled flag; the GameObject's active state is
					// unchanged.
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
					// Enabled even when no "Action" parameter exists; the trigger is set only for
					// animators that declare it.
					activeAnimators[i].enabled = true;
					if (activeAnimators[i].parameters.Length > 0)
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

		// Both the single asset and the list can play on the same touch, single first.
		if(ActiveTimeLineAsset != null)
		{
			Singleton<HeroTimelineController>.Instance.SetPlayableDataWithPlay(ActiveTimeLineAsset);
		}

		if(ListActiveTimeLineAsset != null && ListActiveTimeLineAsset.Count > 0)
		{
			Singleton<HeroTimelineController>.Instance.SetPlayableDataWithPlay(ListActiveTimeLineAsset);			
		}
	}
}
