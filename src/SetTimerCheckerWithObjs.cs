/*
 * Starts a shared TimeChecker timer at Start with onSuccessed and onFailed, and stops it whenever
 * this component is disabled. The two event methods switch inspector-set object lists on and off.
 * Success also deactivates this object, and through OnDisable that stops the timer.
 */
using UnityEngine;

public class SetTimerCheckerWithObjs : MonoBehaviour {
    [SerializeField]
    float timeCheckTime;

    public EventDelegate onSuccessed;
    public EventDelegate onFailed;

    [SerializeField]
    GameObject[] successActiveObjs;
    [SerializeField]
    GameObject[] successDisableObjs;

    [SerializeField]
    GameObject[] failedActiveObjs;
    [SerializeField]
    GameObject[] failedDisableObjs;

    // Use this for initialization
    void Start () {
        Singleton<TimeChecker>.Instance.SetTimer(timeCheckTime, onSuccessed, onFailed);
    }

    void OnDestroy()
    {
        onSuccessed = null;
        onFailed = null;
        successActiveObjs = null;
        successDisableObjs = null;
        failedActiveObjs = null;
        failedDisableObjs = null;
    }

    private void OnDisable()
    {
        Debug.Log("Success OnDisable");
        Singleton<TimeChecker>.Instance.StopTimer();
    }

    /// <summary>
    /// Activations run before deactivations, so an object listed in both success lists ends
    /// inactive.
    /// </summary>
    public void OnSuccessEvent()
    {
        if(successActiveObjs != null && successActiveObjs.Length > 0)
        {
            foreach(GameObject obj in successActiveObjs)
            {
                obj.SetActive(true);
            }
        }

        if (successDisableObjs != null && successDisableObjs.Length > 0)
        {
            foreach (GameObject obj in successDisableObjs)
            {
                obj.SetActive(false);
            }
        }

        // Deactivating runs OnDisable, which stops the shared timer.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls SetHeroRotAndMove with all three flags false before switching the failure lists.
    /// Unlike success, this object stays active, so the timer is not stopped here.
    /// </summary>
    public void OnFailedEvent()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
       
        if (failedActiveObjs != null && failedActiveObjs.Length > 0)
        {
            foreach (GameObject obj in failedActiveObjs)
            {
                obj.SetActive(true);
            }
        }

        if (failedDisableObjs != null && failedDisableObjs.Length > 0)
        {
            foreach (GameObject obj in failedDisableObjs)
            {
                obj.SetActive(false);
            }
        }
    }
}
