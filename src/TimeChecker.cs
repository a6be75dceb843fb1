/*
 * A singleton timer that waits up to a given time for bIsChecker to become true, then runs the
 * success delegate if it did and the failure delegate if it did not.
 */
using UnityEngine;
using System.Collections;

public class TimeChecker : Singleton<TimeChecker> 
{
	private bool bisInit = false;
	private bool bisChecker = false;
	public bool bIsChecker
	{
		get
		{
			return bisChecker;
		}

		set
		{
			bisChecker = value;
		}
	}

	private EventDelegate SuccessDel = null;
	private EventDelegate FailedDel = null;

	/// <summary>
	/// Awake and Start both call Init; bisInit turns the second call into a no-op.
	/// </summary>
	protected override void Awake()
	{
		Init();
	}

	// Use this for initialization
	void Start () 
	{
		Init();
	}

	public override void Init()
	{
		if (bisInit)
		{
			return;
		}

		bisInit = true;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		SuccessDel = null;
		FailedDel = null;
	}


	//일정 시간 후 Success 혹은 Failed 호출.
	//혹은.
	//일정시간 안에 bIsChecker를 true로 설정하지 않으면 Failed.
	//시간 내 bIsChecker를 true로 설정하면 Success
	public void SetTimer(float inTime, EventDelegate inSuccessDel = null, EventDelegate inFailedDel = null)
	{
		// Stopping the previous coroutine leaves only one timer pending; its delegates are
		// replaced without running.
		StopAllCoroutines();
		bisChecker = false;

		SuccessDel = inSuccessDel;
		FailedDel = inFailedDel;
		StartCoroutine(SetTimerChecker(inTime));
	}

	IEnumerator SetTimerChecker(float inTime)
	{
		Debug.Log("Start");
		float StartTime = Time.time;
		float EndTime = StartTime + inTime;

		// Polled once per frame. Example: with inTime 2 and the flag set at 1.5 s, success runs.
		// With inTime 0, failure runs on the next frame unless the flag is set first.
		while(!bIsChecker)
		{
			if (EndTime < Time.time)
			{
				break;
			}
			yield return null;
		}

		if(bIsChecker)
		{
		 	EventDelegate.Execute(SuccessDel);
		}
		else
		{
			EventDelegate.Execute(FailedDel);
		}
	}

	/// <summary>
	/// Cancels the wait so that neither delegate runs.
	/// </summary>
	public void StopTimer()
	{
		StopAllCoroutines();

		SuccessDel = null;
		FailedDel = null;
	}

}
