/*
 * Turns the main camera toward each entry of lookTargets in order while HeroChecker holds
 * all-false flags, with turn speed taken from the length of the audio clip for the chosen
 * language. After the last target the flags are set to all true, the hero's rotation is reset
 * through heroCtrl, and this object switches itself off. An empty lookTargets skips the turning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LookAtTwoTarget : MonoBehaviour
{
    [SerializeField] private bool bIsTrigger = false;
    
    [Header("LookTargets")]
    [SerializeField] private Transform[] lookTargets;

    [Header("AudioClips")]
    [SerializeField] private AudioClip korClip;
    [SerializeField] private AudioClip engClip;
    [SerializeField] private AudioClip chnClip;
    [SerializeField] private AudioClip japClip;
    
    [SerializeField] private GameObject[] acriveObjs;
    [SerializeField] private GameObject[] disableObjs;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine (TwoTargetLook());
    }

    private IEnumerator TwoTargetLook()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove (false,false,false);
        
        yield return null;
        
        float audioLength = 0;
        // Only the clip for the chosen language is read, so that one must be assigned; other
        // languages fall back to korClip. Clips are read here only for their length.
        switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
        {
            case eLanguage.KOR:
            {
                audioLength = korClip.length;
            }
                break;
            case eLanguage.ENG:
            {
                audioLength = engClip.length;
            }
                break;
            case eLanguage.CHN:
            {
                audioLength = chnClip.length;
            }
                break;
            case eLanguage.JAP:
            {
                audioLength = japClip.length;
            }
                break;
            default:
            {
                audioLength = korClip.length;
            }
                break;
        }
        
        // Degrees per second for RotateTowards. Example: a 4-second clip and two targets give 4 ×
        // 3 = 12 degrees per second, or 36 with the joystick, where the step is tripled.
        float speed = audioLength * (lookTargets.Length + 1);
        Quaternion heroRot = Quaternion.identity;
        Quaternion camRot = Quaternion.identity;
        
        int idx = 0;
        while (gameObject.activeSelf)
        {
            if (idx >= lookTargets.Length)
            {
                break;
            }

            // Turns with no time limit until the camera's forward is within 5 degrees of the
            // target direction, which is recomputed each frame, so a moving target is followed.
            while (true)
            {
                Vector3 dir = (lookTargets[idx].position - Camera.main.transform.position).normalized;
                Quaternion rotTo = Quaternion.LookRotation(dir);
				
                if (Singleton<UserInfo>.Instance.bIsJoyStick)
                {
                    Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, rotTo, Time.deltaTime * speed * 3f);
                    // In joystick mode the roll is forced to 90 each frame, building the rotation
                    // from the camera's local x and y angles.
                    Camera.main.transform.rotation = Quaternion.Euler (Camera.main.transform.localEulerAngles.x,
                                                                       Camera.main.transform.localEulerAngles.y,
                                                                       90);
                }
                else
                {
                    Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, rotTo, Time.deltaTime * speed);
                }
                
                if (Vector3.Angle(Camera.main.transform.forward, dir) < 5.0f)
                {
                    break;
                }
                yield return null;
            }

            idx++;
            yield return null;
        }
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove (true,true,true);
        
        Singleton<HeroChecker>.Instance.heroCtrl.ReSetRotation();
        
        gameObject.SetActive (false);
    }
}
