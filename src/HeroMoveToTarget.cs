/*
 * Runs a scripted hero sequence as a coroutine when this object starts, after HeroChecker gets
 * SetHeroRotAndMove(false, false, false). The hero is pulled toward this object's position while
 * the main camera turns, then pulled on to MoveEndedTarget, then EndAni gets its Action trigger
 * and the camera turns again. The loops share t, rate and the two flags, which are reset between
 * stages. At the end HeroChecker gets (true, false, true) and every non-null entry of activeObjs
 * is switched on.
 */
using System.Collections;
using UnityEngine;

public class HeroMoveToTarget : MonoBehaviour
{
    [SerializeField] private HeroController target;
    [SerializeField] private Transform MoveEndedTarget;
    [SerializeField] private Animator EndAni;
    [SerializeField] private GameObject[] activeObjs;

    private bool bIsRotEnded;
    private bool bIsMoveEnded;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so each yield return null waits one frame
    /// and the three loops run one after another over many frames.
    /// </summary>
    private IEnumerator Start()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        
        Quaternion heroRot = Quaternion.Euler(0, 90, 0);
        Quaternion camRot = Quaternion.Euler(0, 0, 0);
        
        float t = 0;
        // With rate 2/3, t reaches 1 at 1.5 seconds; the first loop can still run longer if the
        // hero has not yet arrived.
        float rate = 2f / 3f;

        bool bIsRemote = false;

        while (true)
        {
            // Offset from the hero to this object, so the hero is drawn to where this component
            // sits.
            var moveDiff = transform.position - target.transform.position;
            // The step scales with deltaTime; the stop test below is on the remaining offset, so it
            // does not depend on frame rate.
            var movDir = moveDiff.normalized * 15 * Time.deltaTime;

            t += Time.deltaTime * rate;
           
            if (Singleton<UserInfo>.Instance.bIsJoyStick)
            {
                // Each frame slerps from the camera's current rotation, not a fixed start, by
                // SmoothStep of t; once t reaches 1 SmoothStep returns 1, so the camera lands
                // exactly on its target and stays there while the move finishes.
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, 90, 90), 
                                                                        Mathf.SmoothStep (0, 1, t));          
            }
            else
            {
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, -90, 90),
                                                                        Mathf.SmoothStep (0, 1, t));
            }

            if (t >= 1)
            {
                bIsRotEnded = true;
            }
            // Movement ends once the x and z parts of the remaining offset are within 0.05, so a
            // height difference alone never holds the loop open.
            if (Mathf.Abs(moveDiff.x) <= 0.05f && Mathf.Abs(moveDiff.z) <= 0.05f)
            {
                // The flag is a field and nothing in this loop clears it, so once the hero is
                // within range it stops being moved even if it drifts.
                bIsMoveEnded = true;
            }

            if (!bIsMoveEnded)
            {
                // Worked step: at deltaTime 0.02 movDir is 0.3 long and the hero moves 0.3 × 5 ×
                // 0.02 = 0.03 units; when the offset is shorter than movDir, the offset itself is
                // scaled instead, so the step shrinks near the goal.
                if (movDir.sqrMagnitude < moveDiff.sqrMagnitude)
                {
                    target.heroController.Move(movDir * 5f * Time.deltaTime);
                }
                else
                {
                    target.heroController.Move(moveDiff * 5f * Time.deltaTime);
                }
            }
            
            // The loop ends only when both the turn and the move are done; whichever finishes
            // first waits, with the camera held at its target.
            if (bIsMoveEnded == true && bIsRotEnded == true)
            {
                Debug.Log("1");
                break;
            }
            yield return null;
        }

        // Both flags must be cleared here; left true, the next loop would skip the move and stop
        // on its first frame.
        bIsMoveEnded = false;
        bIsRotEnded = false;
        heroRot = Quaternion.Euler (0, -90, 0);
        t = 0;
        // t is reset and the next loop does not advance it, so the final turn starts from 0 and at
        // 2/5 per second takes 2.5 seconds.
        rate = 2f / 5f;

        // The second stage moves the hero toward MoveEndedTarget with the same step rule and no
        // camera change, ending only on arrival, with no time limit.
        while (true)
        {
            var moveDiff = MoveEndedTarget.position - target.transform.position;
            var movDir = moveDiff.normalized * 15 * Time.deltaTime;

            if (Mathf.Abs(moveDiff.x) <= 0.05f && Mathf.Abs(moveDiff.z) <= 0.05f)
            {
                bIsMoveEnded = true;
            }

            if (!bIsMoveEnded)
            {
                if (movDir.sqrMagnitude < moveDiff.sqrMagnitude)
                {
                    target.heroController.Move(movDir * 5f * Time.deltaTime);
                }
                else
                {
                    target.heroController.Move(moveDiff * 5f * Time.deltaTime);
                }
            }

            if (bIsMoveEnded == true)
            {
                Debug.Log("2");
                break;
            }
            yield return null;
        }

        // Fires only after the hero has reached MoveEndedTarget.
        EndAni.SetTrigger("Action");

        // 각도 조절
        while (true)
        {
            t += Time.deltaTime * rate;

            if (Singleton<UserInfo>.Instance.bIsJoyStick)
            {
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, -90, 90), 
                                                                        Mathf.SmoothStep (0, 1, t));          
            }
            else
            {
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, 90, -90),
                                                                        Mathf.SmoothStep (0, 1, t));
            }

            if (t >= 1)
            {
                bIsRotEnded = true;
                break;
            }
            yield return null;
        }

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, false, true);

        if (activeObjs != null && activeObjs.Length > 0)
        {
            for (int i = 0; i < activeObjs.Length; ++i)
            {
                if (activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }
        
        yield return null;
    }
}
