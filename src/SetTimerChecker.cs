/*
 * Starts a shared TimeChecker timer at Start with the two callbacks, and stops that timer whenever
 * this component is disabled. OnSuccesEvent deactivates this object, which stops the timer through
 * OnDisable; OnFailedEvent opens a "Failed..." popup with failedType.
 */
using UnityEngine;

public class SetTimerChecker : MonoBehaviour {

    public float timerCheckTime;

    public EventDelegate onSuccessed;
    public EventDelegate onFailed;

    public FailedType failedType;
    // Use this for initialization
    void Start () {
        Singleton<TimeChecker>.Instance.SetTimer(timerCheckTime, onSuccessed, onFailed);
	}

    void OnDestroy()
    {
        onSuccessed = null;
        onFailed = null;
    }

    private void OnDisable()
    {
        Debug.Log("Success OnDisable");
        Singleton<TimeChecker>.Instance.StopTimer();
    }

    public void OnSuccesEvent()
    {
        Debug.Log("Success");
        this.gameObject.SetActive(false);
    }

    public void OnFailedEvent()
    {
        Debug.Log("Failed");
        Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed...", failedType, null);
    }
}
