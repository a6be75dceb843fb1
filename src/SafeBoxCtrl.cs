/*
 * Runs a combination-safe puzzle. While enabled, it takes over touch input with a long-press
 * gesture and a rotate gesture and hides the hero joystick. Rotating turns the dial in 9-degree
 * steps. A press that begins on the lever and then ends checks whether the dial rests at the
 * position for numbers[idx]. Each match advances idx and swings the lever, and after the last
 * digit the lever and door animate open and the object deactivates itself; the exit button ends
 * the puzzle without opening it. bIsRot and bIsPull stop a new dial turn or lever swing from
 * starting while one is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SafeBoxCtrl : MonoBehaviour {
    DigitalRubyShared.LongPressGestureRecognizer longPress;
    DigitalRubyShared.RotateGestureRecognizer rotateGesture;
    [SerializeField]
    UnityStandardAssets.Cameras.HandHeldCam handCam;
    [SerializeField]
    GameObject dialObj;
    Transform dialTemp;
    [SerializeField]
    GameObject btnObj;
    [SerializeField]
    GameObject openDoorObj;

    [SerializeField]
    AudioSource audioSource;
    [SerializeField]
    AudioClip failedAudio;
    [SerializeField]
    AudioClip successAudio;

    /// <summary>
    /// Raycast length in world units; a dial or lever farther than this from the camera cannot be
    /// selected.
    /// </summary>
    float maxDistance = 7.0f;

    /// <summary>
    /// Only bit 11 is set, so the press raycast hits colliders on layer 11 and passes through
    /// everything else.
    /// </summary>
    int eventObjLayerMask = 1 << 11;

    /// <summary>
    /// The object the current press began on (dial or lever); it is cleared when the press ends.
    /// </summary>
    public GameObject tempObj;

    float touchPos;

    /// <summary>
    /// Combination digits, entered in order; idx counts how many have matched so far and is the
    /// index of the next digit wanted.
    /// </summary>
    public int[] numbers;
    public int idx;

    [SerializeField]
    CameraZoomCtrlWithEnable cameraPath;
    [SerializeField]
    GameObject exitBtn;
    [SerializeField]
    Collider[] enableCols;
    [SerializeField]
    AudioClip RotNormalSound;
    [SerializeField]
    AudioClip RotSuccessSound;
    [SerializeField]
    AudioClip LeverFailSound;
    [SerializeField]
    AudioClip LeverSuccessSound;

    [SerializeField]
    JoyModeObj joyModeObjs;
    [SerializeField]
    GameObject SuccessActiveObj;

    // Use this for initialization
    void Start () {
        // Overwrites each entry with a random digit from 1 to 9, because the int overload excludes
        // its upper bound; the array length set in the inspector fixes how many digits the
        // combination has.
        if (numbers != null && numbers.Length > 0) {
            for (int i = 0; i < numbers.Length; i++) {
                numbers[i] = Random.Range(1, 10);
            }
        }
    }

    /// <summary>
    /// Removes gestures that are still registered with the shared FingersScript, so it holds no
    /// gestures whose callbacks point at a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        if (longPress != null)
        {
            DigitalRubyShared.FingersScript.Instance.RemoveGesture(longPress);
            longPress = null;
        }

        if (rotateGesture != null)
        {
            DigitalRubyShared.FingersScript.Instance.RemoveGesture(rotateGesture);
            rotateGesture = null;
        }

        handCam = null;
        dialObj = null;
        dialTemp = null;
        btnObj = null;
        openDoorObj = null;
        audioSource = null;
        failedAudio = null;
        successAudio = null;
        tempObj = null;
        cameraPath = null;
        exitBtn = null;
        enableCols = null;
        RotNormalSound = null;
        RotSuccessSound = null;
        LeverFailSound = null;
        LeverSuccessSound = null;
        joyModeObjs = null;
        SuccessActiveObj = null;
    }

    private void OnEnable()
    {
        if (audioSource == null)
        {
            audioSource = this.GetComponent<AudioSource>();
            audioSource.playOnAwake = false;
        }

        handCam.enabled = false;

        // Single-finger press held for 0.1 s: its Began state picks the object under the pointer,
        // and its Ended state acts on it.
        longPress = new DigitalRubyShared.LongPressGestureRecognizer();
        longPress.MaximumNumberOfTouchesToTrack = 1;
        longPress.MinimumDurationSeconds = 0.1f;
        longPress.StateUpdated += LongPressGestureCallback;
        DigitalRubyShared.FingersScript.Instance.AddGesture(longPress);

        rotateGesture = new DigitalRubyShared.RotateGestureRecognizer();
        rotateGesture.StateUpdated += RotateGestureCallback;
        DigitalRubyShared.FingersScript.Instance.AddGesture(rotateGesture);

        if (joyModeObjs.joyModeCheckBtn != null)
        {
            joyModeObjs.joyModeCheckBtn.SetActive(false);
        }

        if (joyModeObjs.joystickObj != null)
        {
            joyModeObjs.joystickObj.SetActive(false);
        }

        if (exitBtn != null)
        {
            exitBtn.SetActive(true);
        }

        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);
    }

    void OnDisable()
    {
        longPress.StateUpdated -= LongPressGestureCallback;
        rotateGesture.StateUpdated -= RotateGestureCallback;
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(longPress);
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(rotateGesture);

        longPress = null;
        rotateGesture = null;
        // Coroutines stop when the object is deactivated, so a dial turn or lever swing cut off
        // midway would leave these flags true; without this reset, input would stay locked on the
        // next enable.
        bIsRot = false;
        bIsPull = false;

        if (exitBtn != null)
        {
            exitBtn.SetActive(false);
        }
    }

    private void LongPressGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {

        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Began)
        {
            Ray vRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            bool bIsRaycast = Physics.Raycast(vRay, out hit, maxDistance, eventObjLayerMask);

            if (bIsRaycast)
            {
                touchPos = gesture.StartFocusY;
                // A layer-11 hit that is neither the dial nor the lever leaves tempObj unchanged.
                if (hit.collider.gameObject.Equals(dialObj))
                {
                    tempObj = dialObj;
                }

                if (hit.collider.gameObject.Equals(btnObj))
                {
                    tempObj = btnObj;
                }
            }
        }

        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Ended)
        {
            // A press that began on nothing, or one made after the whole combination is entered,
            // does nothing.
            if (tempObj == null || idx >= numbers.Length)
                return;

            if (tempObj.Equals(btnObj))
            {
                // Reads the dial's turn about its x axis from where its forward vector points in
                // the y-z plane, then shifts the result into the range 0 to 360.
                float vAngle = (Mathf.Atan2(dialObj.transform.forward.y, dialObj.transform.forward.z) * Mathf.Rad2Deg);
                if (vAngle < 0)
                {
                    vAngle += 360;
                }

                int roundedAngle = Mathf.RoundToInt(vAngle);
                Debug.Log(vAngle);
                Debug.Log(roundedAngle % 36);
                // Accepts angles within 2 degrees of a multiple of 36. For example, 107 leaves
                // remainder 35 and 36-35=1, so it passes, while 90 leaves 18 and fails.
                if (roundedAngle % 36 == 0 || 36 - (roundedAngle % 36) <= 2 || roundedAngle % 36 <= 2)
                {
                    // Gives the nearest multiple of 36: 107/36=2.97 rounds to 3 and 73/36=2.03
                    // rounds to 2. One digit spans 36 degrees, so four 9-degree dial steps move
                    // one digit.
                    int dialNum = Mathf.RoundToInt(Mathf.Ceil(roundedAngle) / 36);
                    Debug.LogError(dialNum);

                    // A wrong digit or an off-position dial only swings the lever 15 degrees and
                    // back. idx is not reset, so digits already matched stay matched.
                    if (numbers[idx] == dialNum)
                    {
                        //success
                        idx++;
                        audioSource.PlayOneShot(LeverSuccessSound);

                        if (idx >= numbers.Length)
                        {
                            //Success
                            SuccessActiveObj.SetActive(true);
                            // On the final digit, the lever turns 90 degrees and stays there, then
                            // the door opens and the object shuts itself off.
                            StartCoroutine(SafeBoxOpen(btnObj, openDoorObj, Vector3.right, Vector3.forward, -90, 0.2f));
                        }
                        else
                        {
                            // The lever swings 90 degrees and returns for the next digit; the
                            // swing is dropped if one is still running, though idx has already
                            // advanced.
                            StartCoroutine(RotateAndRollBack(btnObj, Vector3.right, -90, 0.2f));
                        }
                    }
                    else
                    {
                        //failed;
                        audioSource.PlayOneShot(LeverFailSound);
                        StartCoroutine(RotateAndRollBack(btnObj, Vector3.right, -15, 0.1f));
                    }
                }
                else
                {
                    audioSource.PlayOneShot(LeverFailSound);
                    StartCoroutine(RotateAndRollBack(btnObj, Vector3.right, -15, 0.1f));
                }
            }

            // Cleared after every release that reaches here, so the next press must hit the dial
            // or lever again.
            tempObj = null;
        }
    }

    /// <summary>
    /// True while DialRotate runs. Rotate updates that arrive then are ignored, so the dial moves
    /// at most one 9-degree step per 0.2 s.
    /// </summary>
    bool bIsRot = false;
    private void RotateGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
        if (bIsRot)
            return;

        // Only the sign of this frame's rotation delta matters, not its size, so each accepted
        // update turns the dial exactly 9 degrees one way or the other.
        if (gesture.State == DigitalRubyShared.GestureRecognizerState.Executing && (rotateGesture.RotationRadiansDelta * Mathf.Rad2Deg) != 0)
        {
            if ((rotateGesture.RotationRadiansDelta * Mathf.Rad2Deg) > 0)
            {
                StartCoroutine(DialRotate(9, 0.2f));
            }
            else
            {
                StartCoroutine(DialRotate(-9, 0.2f));
            }

            Vector3 angle = dialObj.transform.rotation.eulerAngles;
            float vAngle = (Mathf.Atan2(dialObj.transform.forward.y, dialObj.transform.forward.z) * Mathf.Rad2Deg);
            if (vAngle < 0)
            {
                vAngle += 360;
            }
        }
    }

    IEnumerator DialRotate(float xAngle, float duration = 1f)
    {
        audioSource.PlayOneShot(RotNormalSound);
        bIsRot = true;

        Quaternion from = dialObj.transform.rotation;
        Quaternion to = dialObj.transform.rotation;
        // Multiplying on the right turns the dial about its own local x axis.
        to *= Quaternion.Euler(Vector3.right * xAngle);
        Debug.Log(to.eulerAngles);
        float elapsed = 0.0f;
        // t = elapsed/duration stays below 1 inside the loop, which is why the rotation is snapped
        // to the target afterwards.
        while (elapsed < duration)
        {
            dialObj.transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        dialObj.transform.rotation = to;
        // Clears the lock before the position check, so the next gesture update can already start
        // another turn.
        bIsRot = false;

        float angle = (Mathf.Atan2(dialObj.transform.forward.y, dialObj.transform.forward.z) * Mathf.Rad2Deg);
        if (angle < 0)
        {
            angle += 360;
        }

        int roundedAngle = Mathf.RoundToInt(angle);
        Debug.Log(angle);
        Debug.Log(roundedAngle % 36);
        if (roundedAngle % 36 == 0 || 36 - (roundedAngle % 36) <= 2 || roundedAngle % 36 <= 2)
        {
            int dialNum = Mathf.RoundToInt(Mathf.Ceil(roundedAngle) / 36);
            Debug.LogError(dialNum);
            // Plays a hint sound when the dial lands on the digit wanted next; idx is
            // bounds-checked first so it cannot index past the end of numbers.
            if (idx < numbers.Length && numbers[idx] == dialNum)
            {
                audioSource.PlayOneShot(RotSuccessSound);
            }
        }
        Debug.Log("ended");
    }

    /// <summary>
    /// Same eased turn about a local axis as DialRotate, but for any object, with no sound and no
    /// lock flag.
    /// </summary>
    IEnumerator Rotate(GameObject tarObj, Vector3 axis, float angle, float duration = 1f)
    {
        Quaternion from = tarObj.transform.rotation;
        Quaternion to = tarObj.transform.rotation;
        to *= Quaternion.Euler(axis * angle);

        float elapsed = 0.0f;
        while (elapsed < duration)
        {
            tarObj.transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        tarObj.transform.rotation = to;
    }

    /// <summary>
    /// True while RotateAndRollBack runs; cleared in OnDisable as well.
    /// </summary>
    bool bIsPull = false;
    /// <summary>
    /// Turns by angle and then back by -angle, each half taking duration seconds. A swing asked
    /// for while one runs is dropped, so the lever ends where that one started.
    /// </summary>
    IEnumerator RotateAndRollBack(GameObject tarObj, Vector3 axis, float angle, float duration = 1f)
    {
        if (bIsPull)
            yield break;
        bIsPull = true;
        Quaternion from = tarObj.transform.rotation;
        Quaternion to = tarObj.transform.rotation;
        to *= Quaternion.Euler(axis * angle);

        float elapsed = 0.0f;
        while (elapsed < duration)
        {
            tarObj.transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact target before the return half begins.
        tarObj.transform.rotation = to;

        //Rollback
        from = tarObj.transform.rotation;
        to = tarObj.transform.rotation;
        // The second half starts from the rotation just reached and undoes the same angle about
        // the same local axis.
        to *= Quaternion.Euler(axis * -angle);

        elapsed = 0.0f;
        while (elapsed < duration)
        {
            tarObj.transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        tarObj.transform.rotation = to;
        bIsPull = false;
    }

    IEnumerator SafeBoxOpen(GameObject btnObj, GameObject doorObj, Vector3 btnAxis, Vector3 doorAxis, float angle, float duration = 1f)
    {
        Quaternion from = btnObj.transform.rotation;
        Quaternion to = btnObj.transform.rotation;
        to *= Quaternion.Euler(btnAxis * angle);

        float elapsed = 0.0f;
        while (elapsed < duration)
        {
            btnObj.transform.rotation = Quaternion.Slerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        // The zoom ends once the lever has turned, before the door starts to open.
        cameraPath.EndedZoom(null);
        btnObj.transform.rotation = to;

        Quaternion doorFrom = doorObj.transform.rotation;
        Quaternion doorTo = doorObj.transform.rotation;
        // The door turns by the same angle as the lever over the same duration, but about
        // doorAxis.
        doorTo *= Quaternion.Euler(doorAxis * angle);

        float doorSec = 0.0f;
        while (doorSec < duration)
        {
            doorObj.transform.rotation = Quaternion.Slerp(doorFrom, doorTo, doorSec / duration);
            doorSec += Time.deltaTime;
            yield return null;
        }

        doorObj.transform.rotation = doorTo;
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(longPress);
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(rotateGesture);
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(true);
        // Deactivating runs OnDisable, which unhooks the callbacks, clears the lock flags and
        // hides the exit button.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the direction from vStart to vEnd in degrees, from -180 to 180, measured from +x.
    /// For example, (0,0) to (0,1) gives 90 and (0,0) to (-1,0) gives 180.
    /// </summary>
    public float GetAngle(Vector2 vStart, Vector2 vEnd)
    {
        Vector2 v = vEnd - vStart;
        return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Leaves the puzzle without opening it: ends the zoom, re-enables every non-null collider in
    /// enableCols, shows the joystick and deactivates, which runs OnDisable.
    /// </summary>
    public void OnClickUserExitBtn()
    {
        cameraPath.EndedZoom(null);
        if (exitBtn != null)
        {
            exitBtn.SetActive(false);
        }

        if (enableCols != null && enableCols.Length > 0)
        {
            for (int i = 0; i < enableCols.Length; i++)
            {
                if (enableCols[i] != null)
                {
                    enableCols[i].enabled = true;
                }
            }
        }

        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(true);
        this.gameObject.SetActive(false);
    }
}
