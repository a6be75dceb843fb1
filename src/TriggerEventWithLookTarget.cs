/*
 * Turns the hero to face this trigger's forward direction and then toggles objects, whenever a
 * collider tagged "Hero" or "hero" enters. Start caches the hero's transform from HeroChecker as
 * target. Each entry locks hero rotation and movement and starts HeroLookAtTarget, which slerps
 * the hero and the main camera over time before calling SetTriggerObjs. Nothing in this class
 * unlocks the hero again.
 */
using System.Collections;
using UnityEngine;

public class TriggerEventWithLookTarget : BaseEvent
{
	private Transform target;

	[SerializeField]
	private float speed;

	[SerializeField]
	private float mag;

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
		target = Singleton<HeroChecker>.Instance.heroCtrl.transform;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		acriveObjs = null;
		disableObjs = null;
		target = null;
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag.Equals("Hero") || col.tag.Equals("hero"))
		{
			// There is no once-only guard, so each qualifying entry starts another coroutine.
			StartCoroutine(HeroLookAtTarget());
		}
	}

	private IEnumerator HeroLookAtTarget()
	{
		Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
		Vector3 dir = transform.forward - target.forward;
		mag = dir.magnitude;
		float t = 0f;
		// With a positive speed, t reaches 1 after about speed seconds; for example, speed 2 gives
		// rate 0.5 and ends the turn after 2 seconds.
		float rate = 1f / speed;
		Quaternion heroRot = Quaternion.identity;
		Quaternion camRot = Quaternion.identity;
		while (true)
		{
			t += Time.deltaTime * rate;
			dir = target.forward - transform.forward;
			mag = dir.magnitude;
			Quaternion lookRot = Quaternion.LookRotation(transform.forward);
			heroRot.y = lookRot.y;
			// Copies only the raw x component of the look quaternion into an otherwise identity
			// quaternion; it is not an angle.
			camRot.x = lookRot.x;
			// Each frame slerps from the current rotation using a smoothstep of t. On the frame
			// where t reaches 1 the factor is 1, so the hero lands exactly on lookRot.
			target.rotation = Quaternion.Slerp(target.rotation, lookRot, Mathf.SmoothStep(0f, 1f, t));
			Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, camRot, Mathf.SmoothStep(0f, 1f, t));
			// The check comes after both rotations are applied, so the final frame still sets the
			// full target before the loop exits.
			if (t >= 1f)
			{
				break;
			}
			yield return null;
		}
		Debug.LogError("Ended");
		SetTriggerObjs();
	}

	/// <summary>
	/// Activation runs before deactivation, so an object listed in both arrays ends inactive. Null
	/// arrays and null entries are skipped.
	/// </summary>
	private void SetTriggerObjs()
	{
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
