/*
 * Drives a CharacterController through an inspector-set list of waypoints in one coroutine,
 * pausing at each to play audio clips or wait, then activates an optional follow-up object and
 * deactivates itself. Init runs the setup and starts the route once, from whichever of Awake or
 * Start comes first. bIsMove reports whether a route is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveAI : MonoBehaviour
{
    private CharacterController thisChar;
    public CharacterController ThisChar
    {
        get { return thisChar; }
    }

    /// <summary>
    /// Guards Init so Awake and Start together start only one route coroutine.
    /// </summary>
    private bool bIsInit;
    private bool bisMove;

    public bool bIsMove
    {
        get
        {
            return bisMove;
        }
    }

    /// <summary>
    /// Sampled once when each leg begins, so a target transform that moves later is not followed.
    /// </summary>
    public Vector3 targetVec;

    [SerializeField]
    private List<TargetCl> targets;

    Vector3 moveDir;
    float dis;
    [SerializeField]
    private ResonanceAudioSource effectAudio;

    [SerializeField]
    private GameObject moveEndedActiveObj;

    void Awake()
    {
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        if (bIsInit)
        {
            return;
        }
        bIsInit = true;
        DefaultSetting();
        StartMove();
    }

    void DefaultSetting()
    {
        if (thisChar == null)
        {
            thisChar = GetComponent<CharacterController>();
        }
    }

    public void StartMove()
    {
        StartCoroutine(MoveWithTargetsStart());
    }

    IEnumerator MoveWithTargetsStart()
    {
        // With no controller cached, this fetches one but ends without moving; only a later
        // StartMove call begins the route.
        if (thisChar == null)
        {
            DefaultSetting();
            yield break;
        }
        if (null == targets || targets.Count <= 0)
        {
            yield break;
        }

        bisMove = true;
        int idx = 0;
        targetVec = targets[idx].tarTrans.position;
        // Computed once per leg, so speed is constant and proportional to the starting distance:
        // 20 units away gives 2 units per second, reaching the 1-unit arrival radius after about
        // 9.5 seconds.
        moveDir = targetVec - transform.position;
        transform.LookAt(targetVec);
        while (gameObject.activeSelf)
        {
            dis = Vector3.Distance(targetVec, transform.position);
            if (dis > 1f)
            {
                ThisChar.Move(moveDir * Time.deltaTime * 0.1f);
            }
            else
            {
                ThisChar.Move(Vector3.zero);
                // These clips play only when customAudio is set, one after another, each waiting
                // its own length.
                if (null != targets[idx].customDelayAudios && targets[idx].customDelayAudios.Count > 0)
                {
                    if (targets[idx].customAudio != null)
                    {
                        for (int i = 0; i < targets[idx].customDelayAudios.Count; i++)
                        {
                            targets[idx].customAudio.clip = targets[idx].customDelayAudios[i];
                            targets[idx].customAudio.Play();
                            yield return new WaitForSeconds(targets[idx].customDelayAudios[i].length);
                        }
                    }
                }
                // The plain delay is used only when no delayAudios are listed.
                if (null != targets[idx].delayAudios && targets[idx].delayAudios.Count > 0)
                {
                    for (int i = 0; i < targets[idx].delayAudios.Count; i++)
                    {
                        effectAudio.audioSource.clip = targets[idx].delayAudios[i];
                        effectAudio.audioSource.Play();
                        yield return new WaitForSeconds(targets[idx].delayAudios[i].length);
                    }
                }
                else if (targets[idx].delay > 0)
                {
                    yield return new WaitForSeconds(targets[idx].delay);
                }

                idx++;
                // After the last waypoint the follow-up object is shown before this object is
                // deactivated, which ends the coroutine.
                if (idx >= targets.Count)
                {
                    bisMove = false;
                    if (null != moveEndedActiveObj)
                    {
                        moveEndedActiveObj.SetActive(true);
                    }
                    gameObject.SetActive(false);
                    yield break;
                }
                else
                {
                    targetVec = targets[idx].tarTrans.position;
                    moveDir = targetVec - transform.position;
                    transform.LookAt(targetVec);
                }
            }
            // Waits one frame between distance checks.
            yield return null;
        }
        yield return null;
    }
}
