/*
 * Runs a three-stage hero sequence as a coroutine at start, after HeroChecker gets all-false
 * flags. The hero is pulled toward this object's position while the main camera turns, then pulled
 * toward moveEndedTarget for a fixed 2.5 seconds, then the camera turns to Euler(0, -90, 90). The
 * stages share t, rate and the two flags, which are reset between them. At the end HeroChecker
 * gets (true, false, true) and non-null activeObjs entries are switched on.
 */
using System.Collections;
using UnityEngine;

public class HeroMoveToTargetWithScale : MonoBehaviour
{
    [SerializeField] private HeroController target;
    [SerializeField] private CharacterController targetCtrl;
    [SerializeField] private Transform moveEndedTarget;
    [SerializeField] private Animator EndAni;
    [SerializeField] private GameObject[] activeObjs;

    private bool bIsRotEnded;
    private bool bIsMoveEnded;

    private IEnumerator Start()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        
        Quaternion heroRot = Quaternion.Euler(0, 0, 0);
        Quaternion camRot = Quaternion.Euler(0, 90, 0);
        
        float t = 0;
        // At 2/3 per second, the first turn takes about 1.5 seconds.
        float rate = 2f / 3f;

        // This stage ends only when both the turn (t above 1, strictly) and the move are done.
        while (true)
        {
            var moveDiff = transform.position - target.transform.position;
            var moveDir = moveDiff.normalized * 15 * Time.deltaTime;
           
            t += Time.deltaTime * rate;
           
            // The target depends on input mode: Euler(0, 90, 90) with the joystick, Euler(0, 90,
            // -90) without; SmoothStep of t as the slerp fraction puts the camera exactly on the
            // target once t passes 1.
            if (Singleton<UserInfo>.Instance.bIsJoyStick)
            {
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, 90, 90), 
                                                                        Mathf.SmoothStep (0, 1, t));          
            }
            else
            {
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, 90, -90),
                                                                        Mathf.SmoothStep (0, 1, t));
            }

            if (t > 1)
            {
                bIsRotEnded = true;
            }
            if (Mathf.Abs(moveDiff.x) <= 0.05f && Mathf.Abs(moveDiff.z) <= 0.05f)
            {
                bIsMoveEnded = true;
            }

            if (!bIsMoveEnded)
            {
                // Worked step: deltaTime 0.02 makes moveDir 0.3 long and the move 0.3 × 5 × 0.02 =
                // 0.03 units; when the remaining offset is shorter than that, the offset is scaled
                // instead.
                if (moveDir.sqrMagnitude < moveDiff.sqrMagnitude)
                {
                    target.heroController.Move(moveDir * 5 * Time.deltaTime);
                }
                else
                {
                    target.heroController.Move(moveDiff * 5 * Time.deltaTime);
                }
            }
            
            if (bIsMoveEnded == true && bIsRotEnded == true)
            {
                break;
            }
            yield return null;
        }

        // The loops share these flags; bIsMoveEnded left true would keep the next stage from
        // moving the hero at all.
        bIsMoveEnded = false;
        bIsRotEnded = false;
        heroRot = Quaternion.Euler (0, -90, 0);
        t = 0;
        rate = 2f / 5f;
        // This stage ends on time, not on arrival: t climbs at 2/5 per second, so it stops after
        // 2.5 seconds whether or not the hero is within 0.05 of moveEndedTarget, and once within
        // range the hero stays still for the rest of it.
        while (true)
        {
            t += Time.deltaTime * rate;
            var moveDiff = moveEndedTarget.position - target.transform.position;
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

            if (t >= 1f)
            {
                Debug.Log("2");
                break;
            }
            yield return null;
        }

        bIsMoveEnded = false;
        bIsRotEnded = false;
        heroRot = Quaternion.Euler(0, -90, 0);
        // t must be reset again because the stage above advanced it to 1; without this the final
        // turn would complete on its first frame.
        t = 0;
        rate = 2f / 5f;
        
        
        // 각도 조절
        while (true)
        {
            t += Time.deltaTime * rate;

            // Both input modes turn to the same Euler(0, -90, 90) here, taking 2.5 seconds.
            if (Singleton<UserInfo>.Instance.bIsJoyStick)
            {
                Camera.main.transform.localRotation = Quaternion.Slerp (Camera.main.transform.localRotation, 
                                                                        Quaternion.Euler(0, -90, 90), 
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
                break;
            }
            yield return null;
        }

        // Reached only after the final turn; null entries of activeObjs are skipped.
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
    }
}
