/*
 * Walks the hero from stop to stop along the listed MoveEventItem objects in list order and runs
 * each stop's photo event on arrival. The Start coroutine hands every item the hero. For each
 * index it then moves the hero with MoveToPoint until bIsMoveEnded, calls the item's SetEvent and
 * waits for its bIsEventEnded before taking the next position. After the first arrival only, it
 * switches the two moveEnded object sets; after the last item it activates EndedActiveObj.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveEvents : MonoBehaviour {
    [SerializeField]
    HeroController target;

    [SerializeField]
    Transform lookTarget;

    [SerializeField]
    List<MoveEventItem> moveItems;

    [SerializeField]
    List<GameObject> EndedActiveObj;

    /// <summary>
    /// Position of the current stop, refreshed from each item's transform as the index advances.
    /// </summary>
    public Vector3 targetVec;

    Vector3 moveDir;
    float dis;
    bool bIsMoveEnded;

    [SerializeField]
    GameObject[] moveEndedActiveObjs;
    [SerializeField]
    GameObject[] moveEndedDisableObjs;

    IEnumerator Start()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, false, true);
        
        if (target != null && moveItems != null && moveItems.Count > 0)
        {
            for (int i = 0; i < moveItems.Count; i++)
            {
                moveItems[i].SetMoveTarget(target);
            }
        }

        yield return null;

        int idx = 0;

        // moveItems must hold at least one item, because the first position is read without a
        // count check.
        targetVec = moveItems[idx].transform.position;

        moveDir = targetVec - transform.position;

        bIsMoveEnded = false;

        while (gameObject.activeSelf)
        {
            // MoveToPoint runs once per frame until it reports arrival.
            while (!bIsMoveEnded)
            {
                MoveToPoint(targetVec);
                yield return null;
            }

            if (idx == 0)
            {
                if (moveEndedActiveObjs != null && moveEndedActiveObjs.Length > 0)
                {
                    for (int i = 0; i < moveEndedActiveObjs.Length; i++)
                    {
                        if (moveEndedActiveObjs[i] != null)
                        {
                            moveEndedActiveObjs[i].SetActive(true);
                        }
                    }
                }

                if (moveEndedDisableObjs != null && moveEndedDisableObjs.Length > 0)
                {
                    for (int i = 0; i < moveEndedDisableObjs.Length; i++)
                    {
                        if (moveEndedDisableObjs[i] != null)
                        {
                            moveEndedDisableObjs[i].SetActive(false);
                        }
                    }
                }
            }

            moveItems[idx].SetEvent();

            // Blocks until the item's whole shutter sequence finishes, including its final touch.
            while (!moveItems[idx].bIsEventEnded)
            {
                yield return null;
            }

            idx++;

            Debug.Log(idx);

            // Example: with three items, idx becomes 3 after the third event and the walk ends.
            if (idx >= moveItems.Count)
            {
                break;
            }

            targetVec = moveItems[idx].transform.position;
            bIsMoveEnded = false;


            yield return null;
        }

        if (EndedActiveObj != null && EndedActiveObj.Count > 0)
        {
            for (int i = 0; i < EndedActiveObj.Count; i++)
            {
                if (EndedActiveObj[i] != null)
                {
                    EndedActiveObj[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Drops references and empties the lists when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        target = null;
        lookTarget = null;

        if (moveItems != null && moveItems.Count > 0)
        {
            for (int i = 0; i < moveItems.Count; i++)
            {
                if (moveItems[i] != null)
                {
                    moveItems[i] = null;
                }
            }
            moveItems.Clear();
        }

        moveItems = null;

        if (EndedActiveObj != null && EndedActiveObj.Count > 0)
        {
            for (int i = 0; i < EndedActiveObj.Count; i++)
            {
                if (EndedActiveObj[i] != null)
                {
                    EndedActiveObj[i] = null;
                }
            }
            EndedActiveObj.Clear();
        }

        EndedActiveObj = null;

        moveEndedActiveObjs = null;
        moveEndedDisableObjs = null;
    }

    private void MoveToPoint(Vector3 targetPosition)
    {
        // Unity's Vector3 equality is approximate, so a position within a tiny distance already
        // counts as arrived.
        if(targetPosition == target.transform.position)
        {
            bIsMoveEnded = true;
            return;
        }

        Vector3 targetDir = targetPosition - target.transform.position;
        // Step length is 2.5 units per second times the frame time, e.g. 0.0833 at 30 fps; arrival
        // is declared once both x and z of the remaining offset are at most 0.1.
        Vector3 nextStep = targetDir.normalized * 2.5f * Time.deltaTime;
        
        // Only x and z are compared, so any height difference is ignored; the hero stops within
        // 0.1 on each horizontal axis.
        if(Mathf.Abs(targetDir.x) <= 0.1f && Mathf.Abs(targetDir.z) <= 0.1f)
        {
            bIsMoveEnded = true;
            return;
        }

        // When the frame's step would reach or pass the target, the exact remaining offset is used
        // instead; at 10 fps a 0.25 step against 0.15 remaining moves only 0.15.
        if (nextStep.sqrMagnitude < targetDir.sqrMagnitude)
        {
            target.heroController.Move(nextStep);
        }
        else
        {
            target.heroController.Move(targetDir);
        }
    }
}
