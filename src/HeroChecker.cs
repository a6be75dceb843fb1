/*
 * Connects the player's hero controller, the joystick and menu buttons, and the main camera for
 * one scene, and reaches them through a singleton. A key toggles a drawing mode in which
 * left-button drags are measured in screen-height units. A long enough swipe ends the mode and
 * fades out the drawing clip on an AudioSource that Init adds. Other callers set the hero's
 * rotate, move and touch flags and its transform, or switch joystick mode, which is stored both on
 * the hero and in UserInfo. HeroLookAtTarget turns the main camera toward a target in a coroutine
 * whose handle is kept in lookState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class HeroChecker : Singleton<HeroChecker>
{
    /// <summary>
    /// Its flags, transform and joystick state are what most methods change; most of them return
    /// early or only log when it is null.
    /// </summary>
    public HeroController heroCtrl;

    public GameObject joyObj;
    private bool bIsInit = false;
    public bool bIsDrawingMode = false;

    /// <summary>
    /// Both points are stored divided by Screen.height; an endedMousePos of Vector3.zero means no
    /// end point has been recorded in the current drag.
    /// </summary>
    public Vector3 originMousePos;
    public Vector3 endedMousePos;

    public GameObject joyStickbtn;
    public GameObject rotJoyStickBtn;

    public GameObject menuBtn;

    public Camera DrawingCamera;

    public AudioClip DrawingAudio;
    private AudioSource audioSource;
    /// <summary>
    /// Holds the running HeroLookState coroutine so that a new look request can stop it before
    /// starting another.
    /// </summary>
    private Coroutine lookState;

    [SerializeField]
    private AudioClip earPhoneAudio;
    public AudioClip EarPhoneAudio { get { return earPhoneAudio; } }

    /// <summary>
    /// Maps to the hero's valXAngle; reads give 0 and writes are ignored while no hero controller
    /// is assigned.
    /// </summary>
    public float HeroYAngle
    {
        get
        {
            if (heroCtrl == null)
                return 0;
            return heroCtrl.valXAngle;
        }
        set
        {
            if (heroCtrl != null)
                heroCtrl.valXAngle = value;
        }
    }

    protected override void Awake()
    {
        
    }

    private void Start()
    {
        Init();
    }

    public override void Init()
    {
        if (bIsInit)
            return 
                ;

        if (heroCtrl == null)
        {
            Debug.LogError("Hero Controller is NULL");
        }

        // Update and DrawingAudioFadeOut both use this source, so Init (called from Start) must
        // run before the first drag; the clip is set only when DrawingAudio exists, and Update
        // plays it only in that case.
        audioSource = gameObject.AddComponent<AudioSource>();
        if (DrawingAudio != null)
        {
            audioSource.clip = DrawingAudio;
            audioSource.playOnAwake = false;
        }

        if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("pub_Ending"))
        {
        }
        
        SetDrawMode(bIsDrawingMode);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        heroCtrl = null;
        joyObj = null;
        joyStickbtn = null;
        rotJoyStickBtn = null;
        DrawingAudio = null;
        audioSource = null;
        earPhoneAudio = null;
    }

    /// <summary>
    /// Hiding applies to every button, but showing shows the joystick buttons only when the user
    /// setting has the joystick on; with b true and that setting off, only the menu button appears
    /// and the joystick buttons keep their state.
    /// </summary>
    public void SetVisibleJoyStick(bool b)
    {
        if (menuBtn != null)
            menuBtn.SetActive(b);

        if (b)
        {
            if (Singleton<UserInfo>.instance.bIsJoyStick)
            {
                if (joyStickbtn != null)
                    joyStickbtn.SetActive(b);

                if (rotJoyStickBtn != null)
                    rotJoyStickBtn.SetActive(b);
            }
        }
        else
        {
            if (joyStickbtn != null)
                joyStickbtn.SetActive(b);

            if (rotJoyStickBtn != null)
                rotJoyStickBtn.SetActive(b);
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.U))
        {
            bIsDrawingMode = !bIsDrawingMode;
            SetDrawMode(bIsDrawingMode);
        }
        if (bIsDrawingMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Positions are scaled by the screen height, so the 0.5 threshold below is half the
                // screen's height of pointer travel.
                originMousePos = Input.mousePosition / Screen.height;
            }

            // On release the start and end points are compared; for example, start (0.2, 0.3) and
            // end (0.9, 0.3) are 0.7 apart, which is over 0.5, so drawing mode ends.
            if (Input.GetMouseButtonUp(0))
            {
                float dragDist = Vector3.Distance(originMousePos, endedMousePos);
                Debug.LogError(dragDist);
                // A swipe whose start and end lie at least 0.5 apart leaves drawing mode; a shorter
                // one clears only the end point, so the next drag starts its end point fresh.
                if (dragDist >= 0.5f)
                {
                    originMousePos = Vector3.zero;
                    endedMousePos = Vector3.zero;

                    bIsDrawingMode = false;

                    // Fading is started only for a clip that is playing, so a release with no
                    // sound starts no coroutine.
                    if (audioSource.isPlaying)
                        StartCoroutine(DrawingAudioFadeOut(0.4f));

                    SetDrawMode(bIsDrawingMode);
                }
                else
                {
                    endedMousePos = Vector3.zero;
                }
                
                return;
            }

            // While the button is held, the clip starts once and then keeps playing, and the end
            // point is updated each frame.
            if (Input.GetMouseButton(0))
            {
                if (DrawingAudio != null && !audioSource.isPlaying)
                    audioSource.Play();

                if (endedMousePos == Vector3.zero)
                {
                    endedMousePos = Input.mousePosition / Screen.height;
                }
                else
                {
                    // Max is taken per axis against the raw pointer position before scaling; the raw
                    // coordinates are the larger ones, so the end point follows the pointer.
                    endedMousePos = Vector3.Max(endedMousePos, Input.mousePosition) / Screen.height;
                }
            }
        }
    }

    /// <summary>
    /// Volume falls linearly from 1 to 0 over fadeTime, measured with RealTime.time; with fadeTime
    /// 0.4 and 0.1 elapsed, the volume is (0.4 - 0.1) / 0.4 = 0.75.
    /// </summary>
    IEnumerator DrawingAudioFadeOut(float fadeTime)
    {
        float StartTime = RealTime.time;
        float EndTime = StartTime + fadeTime;

        while(true)
        {
            float clampVal = Mathf.Clamp((EndTime - RealTime.time) / fadeTime, 0, 1);
            audioSource.volume = clampVal;

            if (EndTime < RealTime.time)
            {
                // The clip is stopped and its volume set back, so the next drag is heard.
                audioSource.Stop();
                audioSource.volume = 1;
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Sets the three hero flags separately; when move is false the hero is also moved by zero, and
    /// if that throws NullReferenceException the error is logged and the method returns.
    /// </summary>
    public void SetHeroRotAndMove(bool rot, bool move, bool bTouch)
    {
        if(heroCtrl == null)
        {
            Debug.LogError("HeroCtrl is NULL");
            return;
        }

        Debug.Log(rot + " / " + move + " / " + bTouch);

        heroCtrl.bIsRot = rot;
        heroCtrl.bIsTouched = bTouch;
        heroCtrl.bIsMove = move;

        if(!move)
        {
            try
            {
                heroCtrl.heroController.Move(Vector3.zero);
            }
            catch(System.NullReferenceException e)
            {
                Debug.LogError("Null Error : " + e);
                return;
            }
           
        }
        
        if(!move)
        {
        }
        else
        {
            if (heroCtrl.LookAtTrans != null)
            {
            }
        }
    }

    /// <summary>
    /// Sets rotation, movement and touch to the same value in one call.
    /// </summary>
    public void SetHeroRotAndMove(bool b)
    {
        if (heroCtrl == null)
            return;
        heroCtrl.bIsRot = b;
        heroCtrl.bIsMove = b;
        heroCtrl.bIsTouched = b;

        if(!b)
        {
        }
    }

    /// <summary>
    /// The target transform is stored as LookAtTrans only when move is true; otherwise the earlier
    /// LookAtTrans stays as it was.
    /// </summary>
    public void SetHeroRotAndMove(bool rot, bool move, bool bTouch, Transform t)
    {
        if (heroCtrl == null)
            return;

        heroCtrl.bIsRot = rot;
        heroCtrl.bIsMove = move;
        heroCtrl.bIsTouched = bTouch;

        if (!move)
        {
        }
        else
        {
            heroCtrl.LookAtTrans = t;
        }
    }

    public void PlayHelper()
    {
    }

    public void SetHeroPostion(Vector3 pos)
    {
        if(heroCtrl == null)
        {
            return;
        }
        heroCtrl.transform.position = pos;
    }

    public void SetHeroPositionWithRot(Vector3 pos, Quaternion rot)
    {
        if(heroCtrl == null)
        {
            return;
        }
        heroCtrl.transform.position = pos;
        heroCtrl.transform.rotation = rot;

        
    }

    /// <summary>
    /// tr must not be null; position and rotation are copied from it together.
    /// </summary>
    public void SetHeroPositionWithRot(Transform tr)
    {
        if (heroCtrl == null)
        {
            return;
        }

        heroCtrl.transform.position = tr.position;
        heroCtrl.transform.rotation = tr.rotation;
    }

    public void SetDrawMode(bool b)
    {
        if (DrawingCamera == null)
            return;
        

    }

    /// <summary>
    /// Flips the hero's joystick state and saves the new state to UserInfo; a missing joyStickbtn
    /// is only logged, and the toggle and the rotation button still update.
    /// </summary>
    public void OnClickJoyStickBtn()
    {
        if (heroCtrl == null)
        {
            Debug.Log("HeroCtrl is null");
            return;
        }

        if(joyStickbtn == null)
        {
            Debug.Log("inObj is NULL");
        }

        heroCtrl.SetJoyStick(!heroCtrl.bIsJoyStick);
        Singleton<UserInfo>.Instance.bIsJoyStick = heroCtrl.bIsJoyStick;

        if (joyStickbtn != null)
        {
            joyStickbtn.SetActive(heroCtrl.bIsJoyStick);

            
        }

        if (rotJoyStickBtn != null)
        {
            rotJoyStickBtn.SetActive(heroCtrl.bIsJoyStick);
        }
    }

    /// <summary>
    /// The user setting is written first, so it changes even when the hero controller or the
    /// buttons are missing.
    /// </summary>
    public void SetJoyStick(bool b)
    {
        Singleton<UserInfo>.instance.bIsJoyStick = b;

        if (heroCtrl == null)
            Debug.LogError("HeroCtrl is Null");
        else
            heroCtrl.SetJoyStick(b);

        if (joyStickbtn == null)
            Debug.LogError("joyStickBtn is Null");
        else
            joyStickbtn.SetActive(b);

        if (rotJoyStickBtn != null)
        {
            rotJoyStickBtn.SetActive(b);
        }

        
    }

    public void OnClickOption()
    {
    }

    public void MoviePlayWithJoyVisibleOff()
    {
        if (joyObj != null)
            joyObj.SetActive(false);
    }

    /// <summary>
    /// After a movie, the joystick object returns only if the hero is in joystick mode.
    /// </summary>
    public void MoviePlayWithJoyVisibleOn()
    {
        if (joyObj != null)
            joyObj.SetActive(heroCtrl.bIsJoyStick);
    }

    /// <summary>
    /// An inactive hero object (activeSelf false) gets no look at all, so bIsRot is left untouched.
    /// </summary>
    public void HeroLookAtTarget(Transform tr)
    {
        if (heroCtrl == null)
            return;

        if(!heroCtrl.gameObject.activeSelf)
        {
            return;
        }

        // Rotation control is taken from the hero only when a look runs; the end of HeroLookState
        // sets it back to true.
        heroCtrl.bIsRot = false;

        // Only a running look is cancelled, so a DrawingAudioFadeOut in progress runs to its end.
        if (lookState != null)
            StopCoroutine(lookState);
        lookState = StartCoroutine(HeroLookState(tr));
    }

    /// <summary>
    /// This overload does not clear bIsRot, and the coroutine it starts does not set it either.
    /// </summary>
    public void HeroLookAtTarget(Transform tr, float rotSpeed)
    {
        if (heroCtrl == null)
            return;

        if (!heroCtrl.gameObject.activeSelf)
        {
            return;
        }

        if (lookState != null)
            StopCoroutine(lookState);
        lookState = StartCoroutine(HeroLookState(tr, rotSpeed));
    }

    /// <summary>
    /// Waits one frame, then turns the main camera by up to Time.deltaTime * rotSpeed degrees per
    /// frame; at rotSpeed 30 and 60 fps that is 0.5 degrees a frame, so a 40-degree turn takes
    /// about 80 frames.
    /// </summary>
    private IEnumerator HeroLookState(Transform tr, float rotSpeed)
    {
        yield return null;

        float t = 0;
        float rate = 1f / rotSpeed;

        Quaternion heroRot = Quaternion.identity;
        Quaternion camRot = Quaternion.identity;

        Vector3 dir = (tr.position - Camera.main.transform.position).normalized;

        // The turn starts only at 8 degrees or more but stops below 5, so a camera already within
        // 5 to 8 degrees of the target is not moved.
        if (Vector3.Angle(Camera.main.transform.forward, dir) < 8f)
            yield break;

        while (true)
        {
            /* 카메라 Transform.LookRotation 으로 바라보기 및 각도 만큼 수평 회전*/
            if(!Singleton<UserInfo>.Instance.bIsJoyStick)
            {
                dir = (tr.position - Camera.main.transform.position).normalized;

                Quaternion rotTo = Quaternion.LookRotation(dir);
                Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, rotTo, Time.deltaTime * rotSpeed);

                if (Vector3.Angle(Camera.main.transform.forward, dir) < 5f)
                    break;
                yield return null;
            }
            else
            {
                dir = (tr.position - Camera.main.transform.position).normalized;

                Quaternion rotTo = Quaternion.LookRotation(dir);
                // In joystick mode the target roll is fixed at 90 degrees; the end test compares
                // only the forward direction, which roll does not change, so when the loop ends
                // depends on the aim alone.
                rotTo = Quaternion.Euler(rotTo.eulerAngles.x, rotTo.eulerAngles.y, 90);
                Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, rotTo, Time.deltaTime * rotSpeed);

                if (Vector3.Angle(Camera.main.transform.forward, dir) < 5f)
                    break;

                yield return null;
            }

        }

        Debug.LogError("Text Follow Ended : " + heroCtrl.bIsRot);
    }

    private IEnumerator HeroLookState(Transform tr)
    {
        // The turn speed is fixed at 30 degrees per second, and rate = 1/30 paces the later gyro
        // blend.
        float speed = 30f;
        float t = 0;
        float rate = 1f / speed;

        Quaternion heroRot = Quaternion.identity;
        Quaternion camRot = Quaternion.identity;

        Vector3 dir = (tr.position - Camera.main.transform.position).normalized;

        // When the camera is already within 8 degrees, both loops are skipped and only rotation
        // control is given back.
        if (Vector3.Angle(Camera.main.transform.forward, dir) >= 8f)
        {
            while (true)
            {
                /* 카메라 Transform.LookRotation 으로 바라보기 및 각도 만큼 수평 회전*/
                if (!Singleton<UserInfo>.Instance.bIsJoyStick)
                {
                    dir = (tr.position - Camera.main.transform.position).normalized;

                    Quaternion rotTo = Quaternion.LookRotation(dir);
                    Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, rotTo, Time.deltaTime * speed);

                    if (Vector3.Angle(Camera.main.transform.forward, dir) < 5f)
                        break;
                    yield return null;
                }
                else
                {
                    dir = (tr.position - Camera.main.transform.position).normalized;

                    Quaternion rotTo = Quaternion.LookRotation(dir);
                    rotTo = Quaternion.Euler(rotTo.eulerAngles.x, rotTo.eulerAngles.y, 90);
                    Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, rotTo, Time.deltaTime * speed);

                    if (Vector3.Angle(Camera.main.transform.forward, dir) < 5f)
                        break;

                    yield return null;
                }
            }

            /* 자이로 데이터로 회전 변경*/
            if (!heroCtrl.bIsJoyStick)
            {
                float tt = 0;
                while (!heroCtrl.bIsJoyStick)
                {
                    tt += Time.deltaTime * rate;

                    Quaternion gyroAtt = Input.gyro.attitude;
                    Quaternion target = new Quaternion(0, heroCtrl.valXAngle, 1, 0);

                    Camera.main.transform.localRotation = Quaternion.Slerp(Camera.main.transform.localRotation, gyroAtt * target, Mathf.SmoothStep(0, 1, tt));

                    if (tt >= 1)
                    {
                        break;
                    }
                    yield return null;
                }
            }
        }
        // Only a look that runs to its end reaches this line; a look stopped by a new
        // HeroLookAtTarget call leaves bIsRot as that call set it.
        heroCtrl.bIsRot = true;
        Debug.LogError("Text Follow Ended : " + heroCtrl.bIsRot);
    }
}
