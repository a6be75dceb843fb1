/*
 * Slides this object along its local axes, open or shut, in response to a fast vertical swipe
 * after it has been touched. TouchEvent locks the hero, enables the camera path and extra
 * colliders, and sets bIsTouched one second later through StartEvent. While bIsPos and bIsLocal
 * are set, Update measures pointer movement per frame and starts StartAni once a frame's movement
 * exceeds 20 pixels. StartAni plays the open or close clip, registers or unregisters this event
 * with EventMgr, and moves the object until a position limit or the time share is reached.
 * PathEnded switches the component off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTouchDrag : BaseEvent
{
    bool        bIsTouched;
    [SerializeField]
    bool        bIsLocal;
    [SerializeField]
    bool        bIsPos;
    [System.Serializable]
    public struct FreezingPos
    {
        public bool FreezeX;
        public bool FreezeY;
        public bool FreezeZ;
    };
    [SerializeField]
    FreezingPos freezingPos;
    [SerializeField]
    Vector3     minPos;
    [SerializeField]
    Vector3     maxPos;
    [SerializeField]
    bool        bIsRot;
    [SerializeField]
    Vector3     minRot;
    [SerializeField]
    Vector3     maxRot;

    Vector3     originPos;
    Vector3     deltaPos;

    [SerializeField]
    CameraZoomCtrlWithEnable cameraPath;

    [SerializeField]
    Collider[] EnableObjs;

    /// <summary>
    /// Keeps one slide running at a time. It is cleared one frame after the slide loop ends, or at
    /// once when the swipe asks for the state the object is already in.
    /// </summary>
    public bool bIsAniPlaying;

    [SerializeField]
    AudioClip openAudioClip;

    [SerializeField]
    AudioClip closeAudioClip;

    AudioSource audioSource;

    /// <summary>
    /// Records whether the last slide opened the object. A close swipe while closed, or an open
    /// swipe while open, does nothing.
    /// </summary>
    bool bIsOpened = false;

    // Use this for initialization
    void Start ()
    {
        // The serialized minPos and minRot are overwritten with the starting pose, local or world
        // depending on bIsLocal. That starting pose becomes the lower limit StartAni snaps to,
        // while maxPos still comes from the Inspector.
        Init();
        bIsTouched = false;
        if (bIsLocal)
        {
            minPos = transform.localPosition;
            minRot = transform.localRotation.eulerAngles;
        }
        else
        {
            minPos = transform.position;
            minRot = transform.rotation.eulerAngles;
        }

        if (gameObject.GetComponent<AudioSource>() == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        else
        {
            audioSource = gameObject.GetComponent<AudioSource>();
        }
        
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        cameraPath      = null;
        EnableObjs      = null;
        openAudioClip   = null;
        closeAudioClip  = null;
    }

    void Update ()
    {
        if (bIsTouched == false)
            return;

        // Touch 0 is read when there is one; a mouse with no touches gives the mouse position.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            originPos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
        }
        if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
        {
            if (bIsPos == true)
            {
                Vector3 cur = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
                
                // originPos moves to the current point every frame, so deltaPos is the last
                // frame's movement, pointing back toward the previous point. Moving the pointer up
                // gives a negative y.
                deltaPos = originPos - cur;
                originPos = cur;

                Debug.Log(originPos + " / " + deltaPos + " / " + deltaPos.magnitude);

                if (bIsLocal == true)
                {
                    // For example, a frame delta of (3, -25) has a magnitude of about 25.2, which
                    // passes the 20-pixel threshold and starts a close slide.
                    if (deltaPos.magnitude > 20.0f)
                    {
                        if (bIsAniPlaying == true)
                            return;

                        bIsAniPlaying = true;
                        StartCoroutine(StartAni(1.0f));
                        return;
                    }
                }
            }
        }
    }
    
    IEnumerator StartAni ( float delay )
    {
        // timePer uses the frame time of the first frame only. With delay 1 and 0.02 s frames,
        // totalPer reaches 1 after 50 steps.
        float timePer = 1 / delay * Time.deltaTime;
        float totalPer = 0.0f;

        var swipeDelta = deltaPos;

        if (swipeDelta.y < 0)
        {
            if (!bIsOpened)
            {
                bIsAniPlaying = false;
                yield break;
            }

            bIsOpened = false;
            if (closeAudioClip != null)
            {
                audioSource.PlayOneShot(closeAudioClip);
            }
            // Closing passes this event to EventMgr.AddEvents, and opening passes it to
            // RemoveEvents.
            EventMgr.Instance.AddEvents(this);
        }
        else
        {
            if (bIsOpened)
            {
                bIsAniPlaying = false;
                yield break;
            }
            bIsOpened = true;
            if (openAudioClip != null)
            {
                audioSource.PlayOneShot(openAudioClip);
            }
            EventMgr.Instance.RemoveEvents(this);
        }

        while (true)
        {

            if (swipeDelta.y < 0.0f)
            {
                Debug.Log("Close");
                // X moves a fixed 1.5 units per second; Z follows the x of the swipe that started
                // the slide.
                transform.Translate(  new Vector3(freezingPos.FreezeX == true ? 0.0f : 15.0f * Time.deltaTime * 0.1f, 0.0f, freezingPos.FreezeZ == true ? 0.0f : (swipeDelta.x * Time.deltaTime * 0.1f)) );
            }
            else
            {
                transform.Translate(new Vector3(freezingPos.FreezeX == true ? 0.0f : (-15.0f * Time.deltaTime * 0.1f), 0.0f, freezingPos.FreezeZ == true ? 0.0f : (swipeDelta.x * Time.deltaTime * 0.1f)));
            }

            // The limits compare squared distances from the parent's origin, not single axes. Any
            // position nearer than minPos or farther than maxPos snaps to that limit and ends the
            // slide.
            if (Vector3.SqrMagnitude(transform.localPosition) < Vector3.SqrMagnitude(minPos))
            {
                transform.localPosition = minPos;
                break;
            }
            else if (Vector3.SqrMagnitude(transform.localPosition) > Vector3.SqrMagnitude(maxPos))
            {
                transform.localPosition = maxPos;
                break;
            }
            totalPer += timePer;
            if (totalPer >= 1.0f)
            {
                break;
            }

            yield return null;
        }
        yield return null;
        bIsAniPlaying = false;
    }

    /// <summary>
    /// Disabling the component stops Update, so no further swipes are read until it is enabled
    /// again.
    /// </summary>
    public void PathEnded()
    {
        if (cameraPath != null)
        {
            cameraPath.enabled = false;
        }
        bIsTouched      = false;
        enabled         = false;
    }

    public void EndPath()
    {
        // Sets bIsTouched at once, without StartEvent's one-second wait.
        bIsTouched = true;

        Debug.LogError("bIsTouched : " + bIsTouched);
    }

    /// <summary>
    /// Once bIsTouched is set, a repeat touch returns right after the base call. The icon becomes
    /// e_Pull only after EventMgr.OffSetIcon has run for this event.
    /// </summary>
    public override void TouchEvent()
    {
        base.TouchEvent();
        if (bIsTouched == true)
        {
            return;
        }
        NormalMaterial();
        StartCoroutine(StartEvent());
        HeroChecker.Instance.SetHeroRotAndMove(false, false, true);
        if (cameraPath != null)
        {
            cameraPath.enabled = true;
        }

        if (EnableObjs != null && EnableObjs.Length > 0)
        {
            foreach( Collider collider in EnableObjs )
            {
                collider.enabled = true;
            }
        }
        EventMgr.Instance.OffSetIcon(this);
        touchIcon = eTouchIcon.e_Pull;
    }

    IEnumerator StartEvent ()
    {
        // Update reads no pointer input until this wait has passed.
        yield return new WaitForSeconds(1.0f);
        bIsTouched = true;
    }
}
