/*
 * When a collider tagged "hero" or "Hero" enters, moves the target object, then activates and
 * deactivates the listed objects. The target goes to targetTrans's position, or to this trigger's
 * own position when targetTrans is unset. There is no once-only guard, so every entry repeats all
 * of it.
 */
using UnityEngine;

public class TriggerEventWithTargetPos : BaseEvent
{
	[SerializeField]
	private GameObject target;

	[SerializeField]
	private GameObject targetTrans;

	[SerializeField]
	private GameObject[] activeObjs;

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
		target = null;
		targetTrans = null;
		activeObjs = null;
		disableObjs = null;
	}

	private void OnTriggerEnter(Collider col)
	{
		if (!col.tag.Equals("hero") && !col.tag.Equals("Hero"))
		{
			return;
		}
		// Only the position changes; rotation is left alone. A null target skips the move but the
		// object toggles still run.
		if (target != null)
		{
			if (targetTrans != null)
			{
				target.transform.position = targetTrans.transform.position;
			}
			else
			{
				target.transform.position = transform.position;
			}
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
		// Deactivation comes last, so an object listed in both arrays ends inactive.
		if (disableObjs == null || disableObjs.Length <= 0)
		{
			return;
		}
		for (int j = 0; j < disableObjs.Length; j++)
		{
			if (disableObjs[j] != null)
			{
				disableObjs[j].SetActive(false);
			}
		}
	}
}
