/*
 * When a collider tagged "Hero" or "hero" enters, locks the hero's rotation and movement and opens
 * the start-title popup window.
 */
using UnityEngine;

public class TriggerEventsFailed : BaseEvent
{
	[SerializeField]
	private GameObject[] acriveObjs;

	[SerializeField]
	private GameObject[] disableObjs;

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
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Hero" || col.tag == "hero")
		{
			// Locking happens before the window opens; nothing in this class unlocks the hero
			// again.
			Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
			Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow(null);
		}
	}
}
