/*
 * Runs one photo-taking stop. The player aims the main camera at a target object, and a blur
 * filter and a viewfinder tint show how close the aim is; a tap inside the focus band fires the
 * shutter. SetEvent registers the tap gesture, shows the camera UI and starts StartPicture, which
 * recomputes the aim every frame until bIsShutter is set. EndedEvent sets that flag and runs
 * ShutterEnded. ShutterEnded fades the blur in and out, shows the captured picture and waits for a
 * touch or click, then hides everything and raises bIsEventEnded for the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRubyShared;
using SuperBlur;
using LitJson;

public class MoveEventItem : MonoBehaviour {
    HeroController target;

    /// <summary>
    /// Picture put on the capture texture after the shutter; when it is unassigned, the capture
    /// image is shown without changing its texture.
    /// </summary>
    [SerializeField]
    Texture2D textures;
    
    [SerializeField]
    SuperBlur.SuperBlur filter;

    /// <summary>
    /// Its forward axis is compared with the camera's view each frame; it is shown in SetEvent and
    /// hidden when the sequence ends.
    /// </summary>
    [SerializeField]
    GameObject rayTarget;

    [SerializeField]
    float moveSpeed;

    [SerializeField]
    float rotSpeed;

    [SerializeField]
    bool bIsMoveEnded;

    [SerializeField]
    bool bIsMoveEventEnded;

    TapGestureRecognizer tap;

    private bool bisEventEnded;
    /// <summary>
    /// Read-only flag polled by the caller to learn that the whole sequence, including the final
    /// touch, is over; it is set only at the end of ShutterEnded.
    /// </summary>
    public bool bIsEventEnded
    {
        get
        {
            return bisEventEnded;
        }
    }

    /* Sound Resources */
    float aimAngle;
    AudioSource audioSource;
    [SerializeField]
    AudioClip cameraFocusingSound;
    [SerializeField]
    AudioClip cameraChargeSound;
    [SerializeField]
    AudioClip cameraShutterLoading;
    [SerializeField]
    AudioClip cameraShutterSound;

    /* Camera UI Resources */
    [SerializeField]
    GameObject cameraUI;
    UITexture cameraTex;
    UISprite cameraSp;

    [SerializeField]
    Camera uiCamera;
    UITexture captureTex;
    GameObject imgTex;
    /// <summary>
    /// Set by EndedEvent; it stops the aiming loop and makes later taps ignored.
    /// </summary>
    bool bIsShutter;

    private void Start()
    {
        // The audio source is created here and both coroutines play through it, so SetEvent must
        // not run before Start.
        audioSource = gameObject.AddComponent<AudioSource>();

        if (cameraUI != null)
        {
            imgTex = cameraUI.transform.Find("UI/Img").gameObject;
            captureTex = cameraUI.transform.Find("UI/Img/rImg").GetComponent<UITexture>();
        }
    }

    /// <summary>
    /// Keeps the first hero given; later calls only log and leave it unchanged.
    /// </summary>
    public void SetMoveTarget(HeroController inTarget)
    {
        if (target != null)
        {
            Debug.Log("target is not null");
            return;
        }

        target = inTarget;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void SetEvent()
    {
        // A new recognizer is registered on each call and removed at the end of ShutterEnded.
        tap = new TapGestureRecognizer();
        tap.SendBeginState = true;
        tap.StateUpdated += TapGestureCallback;
        FingersScript.Instance.AddGesture(tap);

        if (rayTarget != null)
        {
            rayTarget.SetActive(true);
        }

        if (filter != null)
        {
            filter.enabled = true;
            // Interpolation 1 starts the view fully blurred; the aiming loop lowers it as the aim
            // improves.
            filter.interpolation = 1f;
            filter.iterations = 8;
        }

        if (cameraUI != null)
        {
            cameraUI.SetActive(true);
            if (cameraUI.transform.Find("UI/ViewPoint").GetComponent<UISprite>() != null)
            {
                cameraSp = cameraUI.transform.Find("UI/ViewPoint").GetComponent<UISprite>();
            }

            if (cameraUI.transform.Find("UI/ViewPoint").GetComponent<UITexture>() != null)
            {
                cameraTex = cameraUI.transform.Find("UI/ViewPoint").GetComponent<UITexture>();
            }
        }

        StartCoroutine(StartPicture());
    }

    IEnumerator StartPicture()
    {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, false, false);

        Transform camTrans = Camera.main.transform;
        Transform tarTrans = rayTarget.transform;

        while (gameObject.activeSelf && !bIsShutter)
        {
            // The angle between the camera's backward direction and the target's forward is 0 when
            // the target faces the camera. Vector3.Angle gives 0 to 180, so after halving aimAngle
            // lies in 0 to 90. For example, a raw angle of 14 gives aimAngle 7, which falls in the
            // middle band.
            float angle = Vector3.Angle(camTrans.forward * -1, tarTrans.forward);
            aimAngle = Mathf.Abs(angle);
            aimAngle *= 0.5f;

            // Three bands: 20 or more resets to full blur and a white tint, 5 or less counts as in
            // focus, and anything between scales the blur.
            if (aimAngle >= 20)
            {
                filter.interpolation = 1f;
                if (cameraSp != null)
                {
                    cameraSp.color = Color.white;
                }
                if (cameraTex != null)
                {
                    cameraTex.color = Color.white;
                }
            }
            else if (aimAngle <= 5f)
            {
                if (cameraSp != null)
                {
                    // Checking for green first makes the focus sound and blur reset happen once on
                    // entering the band, not every frame. Leaving the band turns the tint white
                    // again, which rearms it.
                    if (!cameraSp.color.Equals(Color.green))
                    {
                        cameraSp.color = Color.green;
                        Debug.Log("Focus");
                        filter.interpolation = 0;
                        if (cameraFocusingSound != null)
                        {
                            audioSource.PlayOneShot(cameraFocusingSound);
                        }
                    }
                }
                if (cameraTex != null)
                {
                    if (!cameraTex.color.Equals(Color.green))
                    {
                        cameraTex.color = Color.green;
                        filter.interpolation = 0;
                        if (cameraFocusingSound != null)
                        {
                            audioSource.PlayOneShot(cameraFocusingSound);
                        }
                    }
                }
            }
            else
            {
                if (cameraSp != null)
                {
                    cameraSp.color = Color.white;
                }
                if (cameraTex != null)
                {
                    cameraTex.color = Color.white;
                }

                // Blur grows linearly with the off-angle: aimAngle 7 gives interpolation 0.7 and
                // aimAngle 15 gives 1.5.
                filter.interpolation = aimAngle * 0.1f;
            }

            yield return null;
        }

        yield return null;
    }

    public void EndedEvent()
    {
        // Set before the coroutine starts, so the aiming loop exits on its next frame and
        // TapGestureCallback ignores further taps.
        bIsShutter = true;
        StartCoroutine(ShutterEnded());
    }

    IEnumerator ShutterEnded()
    {
        // Called with all three arguments false, whereas StartPicture passes true for the first.
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);

        if (cameraShutterLoading != null)
        {
            audioSource.PlayOneShot(cameraShutterLoading);
        }

        

        float StartTime = Time.time;
        float EndTime = StartTime + 1f;
        filter.downsample = 0;
        float clampVal = 0;
        while (true)
        {
            // First fade. With one second to go the clamp gives 1 and interpolation 0; half-way it
            // is 0.5; past EndTime it is 1 and the loop breaks, so the blur ramps up over one
            // second.
            clampVal = 1f - Mathf.Clamp((EndTime - Time.time) / 1f, 0, 1);
            filter.interpolation = clampVal;
            if (EndTime < Time.time)
            {
                break;
            }
            yield return null;
        }

        EndTime = Time.time + 1f;
        clampVal = 0;
        while (true)
        {
            // The second fade runs the same second in reverse, from 1 down to 0, so the view is
            // sharp when the picture appears.
            clampVal = Mathf.Clamp((EndTime - Time.time) / 1f, 0, 1);
            filter.interpolation = clampVal;
            if (EndTime < Time.time)
            {
                break;
            }
            yield return null;
        }

        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(Color.white, 0.3f, 0.5f);
        if(cameraShutterSound != null)
        {
            audioSource.PlayOneShot(cameraShutterSound);
        }
        if (imgTex != null)
        {
            imgTex.SetActive(true);
        }

        if (textures != null)
        {
            captureTex.mainTexture = textures;
        }
        

        // Waits for any touch or a held left mouse button; a touch still held down when the fades
        // end also ends the wait at once.
        while (true)
        {
            if(Input.touchCount >= 1 || Input.GetMouseButton(0))
            {
                break;
            }
            yield return null;
        }

        if (cameraUI != null)
        {
            cameraUI.SetActive(false);
        }
        // Stops every coroutine on this component; no yield follows, so the cleanup below still
        // completes.
        StopAllCoroutines();

        if (filter != null)
        {
            filter.enabled = false;
        }

        if (rayTarget != null)
        {
            rayTarget.SetActive(false);
        }
        if (imgTex != null)
        {
            imgTex.SetActive(false);
        }
        // Raised before the gesture is removed; the caller polling bIsEventEnded sees it on its
        // next frame.
        bisEventEnded = true;

        FingersScript.Instance.RemoveGesture(tap);
    }

    private void TapGestureCallback(GestureRecognizer gesture)
    {
        Debug.Log("####### :" + gesture.State + " " + tap.TrackedTouchCountIsWithinRange + " / " + tap.SendBeginState);
        // Acts only on the Began state and only inside the focus band, so taps made while
        // off-target do nothing.
        if (gesture.State == GestureRecognizerState.Began && aimAngle <= 5f)
        {
            if (bIsShutter)
                return;

            EndedEvent();
        }
    }

    public float GetAngleBetween3DVector(Vector3 vec1, Vector3 vec2)
    {
        float dot = Vector3.Dot(vec1, vec2);
        float vecMag = (vec1.magnitude * vec2.magnitude);
        float Cos = dot / vecMag;
        Vector3 cross = Vector3.Cross(vec1, vec2);
        // Acos of the normalized dot gives 0 to 180, and a negative z in the cross product maps
        // that to 360 minus it, so the result runs 0 to 360 around the z axis. Example: (1,0,0)
        // and (0,-1,0) give 90, the cross z is -1, and the result is 270. A zero-length input
        // makes the division yield NaN.
        float angle = Mathf.Acos(Cos) * Mathf.Rad2Deg;
        if (cross.z < 0)
            angle = 360.0f - angle;

        Debug.Log("사잇각 : " + angle);

        return angle;
    }

    public float GetAngle(Vector3 vStart, Vector3 vEnd)
    {
        Vector3 v = vEnd - vStart;

        // Direction from vStart to vEnd in the x-y plane, ignoring z, in -180 to 180; from the
        // origin to (0,1,0) it is 90.
        return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    }
}
