/*
 * Plays a voice clip chosen by the audio language after a language-specific delay, and shows
 * subtitle or floating text in the subtitle language. It also switches configured UI and objects
 * on at the start and off or on at the end. OnEnable picks one of three paths: with no audioClip
 * every toggle is applied at once; otherwise PlaySound (plain 2D AudioSource) or PlayVRSound
 * (spatialized through ResonanceAudioSource) runs as a coroutine. Both coroutines call Init once,
 * wait, call SetText, play the clip, wait for its length, then run the end toggles. After that
 * they either deactivate the object or play ActionGuide and send EventSendMessageName upwards,
 * after which EventEnded activates EventActiveObj and deactivates this object. bIsPlaying is set
 * true after the delay and false when the sequence or event ends.
 */
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SoundPlayWithDelay : MonoBehaviour
{
    /// <summary>
    /// Selects the spatialized setup in Init and PlayVRSound instead of the 2D setup and PlaySound.
    /// </summary>
    public bool VRSound;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private ResonanceAudioSource vrAudioSource;
    public ResonanceAudioSource VRAudioSource { get { return vrAudioSource; } set { vrAudioSource = value; } }
    
    /// <summary>
    /// Set on the first Init call and never cleared in this class, so later enables skip setup; the
    /// coroutines reassign clip, loop and volume on every play, so those still follow current
    /// values.
    /// </summary>
    private bool bIsInit;

    [Range(0f,1f)]
    [SerializeField]
    private float volume = 1f;
    /// <summary>
    /// Applied as AudioSource.minDistance in Init and again in PlaySound.
    /// </summary>
    [Range(1,30)]
    [SerializeField]
    private float SoundRange = 1;

    /// <summary>
    /// Korean and default clip, and the fallback for any language whose own clip is null; leaving
    /// it null turns OnEnable into an instant trigger with no sound.
    /// </summary>
    public AudioClip audioClip;
    public AudioClip engAudioClip;
    public AudioClip chnAudioClip;
    public AudioClip japAudioClip;

    #region UI

    [HideInInspector]
    public EventSendMessageName EventSendMessageName;
    [HideInInspector]
    public GameObject EventActiveObj;
    [HideInInspector]
    public string ChangeSceneName;
    [HideInInspector]
    public int BattleIndex;
    [HideInInspector]
    public int BattleResurrectCount;
    [HideInInspector]
    public int BattleResurrectGestureIndex;
    [HideInInspector]
    public bool BattleResurrect;

    [Tooltip("FindDoorSounds")]
    public AudioClip FindSuccessAudioClip;
    public AudioClip FindFailedAudioClip;
    public AudioClip FindEndedAudioClip;

    /// <summary>
    /// When true, both coroutines end right after Play, so end toggles, events and
    /// self-deactivation do not run and bIsPlaying stays true.
    /// </summary>
    public bool Loop;
    /// <summary>
    /// Wait before anything starts for Korean and unlisted languages; the other languages use their
    /// own field directly with no fallback, so engDelay 0 means no wait even when Delay is 5.
    /// </summary>
    public float Delay;
    public float engDelay;
    public float chnDelay;
    public float japDelay;

    public bool bIsPlaying;

    /// <summary>
    /// ActiveUI is shown at start and EndedActiveUI at the end; StartDisableUI is hidden at start
    /// and DisableUI at the end. Each hide goes through UIImgFadeOut.DisableSprite when that
    /// component is present, otherwise SetActive(false).
    /// </summary>
    public GameObject ActiveUI;
    public GameObject DisableUI;
    public GameObject StartDisableUI;
    public GameObject EndedActiveUI;

    /// <summary>
    /// Start arrays are toggled right when the sound starts, Ended arrays after the clip length has
    /// passed; null entries are skipped.
    /// </summary>
    [SerializeField]
    private GameObject[] StartActiveObjs;
    [SerializeField]
    private GameObject[] StartDisableObjs;
    [SerializeField]
    private GameObject[] EndedActiveObjs;
    [SerializeField]
    private GameObject[] EndedDisableObjs;

    /// <summary>
    /// Activated or enabled at start together with StartActiveObjs.
    /// </summary>
    [SerializeField]
    private List<GameObject> ActiveObjs;
    [SerializeField]
    private List<Animator> ActiveAnimator;

    /// <summary>
    /// This object's own Animator, looked up in Init and enabled when playback starts.
    /// </summary>
    private Animator animator;

    /// <summary>
    /// True sends text to the UISubController window of subType; false shows floating text through
    /// TxMeshRotationRemove.
    /// </summary>
    [SerializeField]
    private bool UISub;
    [SerializeField]
    private SubType subType;
    [Space(10)]
    [Header("Language Text")]
    [TextArea]
    [SerializeField]
    private string text;

    [TextArea]
    [SerializeField]
    private string engText;
    [TextArea]
    [SerializeField]
    private string chnText;
    [TextArea]
    [SerializeField]
    private string japText;

    /// <summary>
    /// Ignored for Korean subtitle windows, which use 50; for other languages it is truncated to
    /// int, so 36.7 becomes 36.
    /// </summary>
    [SerializeField]
    private float fontSize;
    /// <summary>
    /// Fade-in time for subtitle windows, and the floating-text delay for unlisted audio languages.
    /// </summary>
    [SerializeField]
    private float InFadetime;
    /// <summary>
    /// Passed to CloseSubWindow and SetRotationRemove; a subtitle window is only closed when this
    /// is above zero.
    /// </summary>
    [SerializeField]
    private float removeTime;

    /// <summary>
    /// When true the coroutines end right after Play and skip all end handling; PlaySound also
    /// skips StartFunctrions, while PlayVRSound has already run it.
    /// </summary>
    [SerializeField]
    private bool bisMemo;

    /// <summary>
    /// Only used when txType is not None: the floating text is then parented to the main camera.
    /// </summary>
    [SerializeField]
    private bool bIsBilBoard;
    /// <summary>
    /// None anchors the floating text to this transform; any other value takes its position from
    /// TxSetPosition.
    /// </summary>
    [SerializeField]
    private TxPosition txType = TxPosition.None;
    /// <summary>
    /// When set, PlaySound ends non-window text by moving it along this path instead of calling
    /// SetRotationRemove; PlayVRSound does not read it.
    /// </summary>
    [SerializeField]
    private TxMeshPath curve;    
    [SerializeField]
    private float followSpeed;
    [SerializeField]
    private float pathFollowTime;
    [SerializeField]
    private bool pathFollowAlpha;

    /// <summary>
    /// Copied into TxMeshRotationRemove.bIsTriggerRemove by SetText; when false, the end of
    /// playback calls SetRotationRemove(removeTime).
    /// </summary>
    [SerializeField]
    private bool triggerRemove = true;

    public string strText
    {
        get { return text; }
        set { text = value; }
    }
    public string EngText
    {
        get { return engText; }
        set { engText = value; }
    }
    public string ChnText
    {
        get { return chnText; }
        set { chnText = value; }
    }
    public string JapText
    {
        get { return japText; }
        set { japText = value; }
    }
    public float FontSize
    {
        get { return fontSize; }
        set { fontSize = value; }
    }
    public float RemoveTime
    {
        get { return removeTime; }
        set { removeTime = value; }
    }

    /// <summary>
    /// Lets Resume unpause only after Pause has run.
    /// </summary>
    private bool IsPause;

    /// <summary>
    /// When true, the coroutines leave the object active at the end of the no-event path; the
    /// instant-trigger path in OnEnable deactivates regardless.
    /// </summary>
    [SerializeField]
    private bool bIsEndedDisable;

    #endregion

    #region MonoBehavior 기본 메서드

    //초기화
    private void Init()
    {
        // Runs once for this component; each coroutine calls it before its delay so a source
        // exists by the time it plays.
        if (bIsInit)
            return;

        bIsInit = true;
        bIsPlaying = false;

        // With no clip, setup stops here and animator stays unassigned.
        if (audioClip == null)
            return;

        if (!VRSound)
        {
            // Reuses an AudioSource already on this object, or adds one, so the code below has a
            // source to configure.
            if (audioSource == null)
                if (gameObject.GetComponent<AudioSource>() != null)
                {
                    audioSource = gameObject.GetComponent<AudioSource>();
                }
                else
                {
                    audioSource = gameObject.AddComponent<AudioSource>();
                }

            // Only a source with no mixer group is configured here, so a source already routed to
            // a mixer keeps its Inspector settings until PlaySound reassigns clip, loop, volume
            // and minDistance.
            if (audioSource.outputAudioMixerGroup == null)
            {
                audioSource.loop = Loop;

                // Clip follows the audio language; a language without its own clip falls back to
                // audioClip, e.g. ENG with engAudioClip null plays audioClip.
                switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
                {
                    case eLanguage.KOR:
                        audioSource.clip = audioClip;
                        break;
                    case eLanguage.ENG:
                        if (engAudioClip != null)
                            audioSource.clip = engAudioClip;
                        else
                            audioSource.clip = audioClip;
                        break;
                    case eLanguage.CHN:
                        if (chnAudioClip != null)
                            audioSource.clip = chnAudioClip;
                        else
                            audioSource.clip = audioClip;
                        break;
                    case eLanguage.JAP:
                        if (japAudioClip != null)
                            audioSource.clip = japAudioClip;
                        else
                            audioSource.clip = audioClip;
                        break;
                    default:
                        audioSource.clip = audioClip;
                        break;
                }

                audioSource.volume = volume;
                audioSource.playOnAwake = false;

                audioSource.minDistance = SoundRange;

                // Forces the plain path to 2D: no mixer, spatialBlend 0 and no spatializer.
                audioSource.outputAudioMixerGroup = null;
                audioSource.spatialBlend = 0.0f;
                audioSource.spatialize = false;
                audioSource.spatializePostEffects = false;
            }
        }
        else
        {
            // Uses the ResonanceAudioSource and AudioSource already on this object; unlike the
            // plain path, no AudioSource is added here.
            if (vrAudioSource == null)
                vrAudioSource = gameObject.GetComponent<ResonanceAudioSource>();

            if (audioSource == null)
                if (gameObject.GetComponent<AudioSource>() != null)
                    audioSource = gameObject.GetComponent<AudioSource>();

            if (audioSource.outputAudioMixerGroup == null)
            {
                // A source with no mixer group is routed to the MixerManager mixer; an existing
                // group is kept.
                audioSource.outputAudioMixerGroup = Singleton<MixerManager>.Instance.Mixer;
            }

            audioSource.minDistance = SoundRange;

            switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
            {
                case eLanguage.KOR:
                    audioSource.clip = audioClip;
                    break;
                case eLanguage.ENG:
                    if (engAudioClip != null)
                        audioSource.clip = engAudioClip;
                    else
                        audioSource.clip = audioClip;
                    break;
                case eLanguage.CHN:
                    if (chnAudioClip != null)
                        audioSource.clip = chnAudioClip;
                    else
                        audioSource.clip = audioClip;
                    break;
                case eLanguage.JAP:
                    if (japAudioClip != null)
                        audioSource.clip = japAudioClip;
                    else
                        audioSource.clip = audioClip;
                    break;
                default:
                    audioSource.clip = audioClip;
                    break;
            }
            
            audioSource.loop = Loop;
            audioSource.volume = volume;
            audioSource.playOnAwake = false;

            // Fully 3D and spatialized, and not affected by reverb zones; the directivity values
            // then shape the listener and source patterns of the Resonance source.
            audioSource.spatialBlend = 1.0f;
            audioSource.bypassReverbZones = true;

            audioSource.spatialize = true;
            audioSource.spatializePostEffects = true;

            vrAudioSource.listenerDirectivityAlpha = 0.15f;
            vrAudioSource.listenerDirectivitySharpness = 3.0f;
            vrAudioSource.directivityAlpha = 0.0f;
            vrAudioSource.directivitySharpness = 1.0f;

        }

        // Looked up after the sources so that PlaySound and StartFunctrions can enable it once
        // playback starts.
        if (gameObject.GetComponent<Animator>() != null)
        {
            animator = gameObject.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// With no audioClip, this object acts as an instant trigger. It applies every start and end
    /// toggle at once, then either disables itself or announces its event upwards. Either way, the
    /// coroutine below does not start.
    /// </summary>
    private void OnEnable()
    {
        if (audioClip == null)
        {
            if (animator != null)
                animator.enabled = true;
            if (ActiveUI != null)
                ActiveUI.SetActive(true);

            if (ActiveObjs != null && ActiveObjs.Count > 0)
            {
                for (int i = 0; i < ActiveObjs.Count; i++)
                {
                    if (ActiveObjs[i] != null)
                        ActiveObjs[i].SetActive(true);
                }
            }

            if (ActiveAnimator != null && ActiveAnimator.Count > 0)
            {
                for (int i = 0; i < ActiveAnimator.Count; i++)
                {
                    if (ActiveAnimator[i] != null)
                        ActiveAnimator[i].enabled = true;
                }
            }

            if (StartDisableUI != null)
            {
                if (StartDisableUI.GetComponent<UIImgFadeOut>() != null)
                    StartDisableUI.GetComponent<UIImgFadeOut>().DisableSprite();
                else
                    StartDisableUI.SetActive(false);               
            }

            if (StartActiveObjs != null && StartActiveObjs.Length > 0)
            {
                for (int i = 0; i < StartActiveObjs.Length; i++)
                {
                    if (StartActiveObjs[i] != null)
                    {
                        StartActiveObjs[i].SetActive(true);
                    }
                }
            }

            if (StartDisableObjs != null && StartDisableObjs.Length > 0)
            {
                for (int i = 0; i < StartDisableObjs.Length; i++)
                {
                    if (StartDisableObjs[i] != null)
                    {
                        StartDisableObjs[i].SetActive(false);
                    }
                }
            }


            if (DisableUI != null)
            {
                if (DisableUI.GetComponent<UIImgFadeOut>() != null)
                    DisableUI.GetComponent<UIImgFadeOut>().DisableSprite();
                else
                    DisableUI.SetActive(false);

            }
            if (EndedActiveUI != null)
                EndedActiveUI.SetActive(true);

            if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
            {
                for (int i = 0; i < EndedActiveObjs.Length; i++)
                {
                    if (EndedActiveObjs[i] != null)
                    {
                        EndedActiveObjs[i].SetActive(true);
                    }
                }
            }

            if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
            {
                for (int i = 0; i < EndedDisableObjs.Length; i++)
                {
                    if (EndedDisableObjs[i] != null)
                    {
                        EndedDisableObjs[i].SetActive(false);
                    }
                }
            }


            // Without an event the object deactivates at once; with one, ActionGuide plays (except
            // for BattleEvent) and the event name goes to this object and its ancestors, carrying
            // this GameObject.
            if (EventSendMessageName == global::EventSendMessageName.None || EventActiveObj == null)
            {
                bIsPlaying = false;

                gameObject.SetActive(false);
            }
            else
            {
                if (EventSendMessageName == global::EventSendMessageName.BattleEvent)
                {

                }
                else
                {
                    Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionGuide);
                }
                transform.SendMessageUpwards(EventSendMessageName.ToString(), gameObject);
            }

            // Skips the coroutine start below, so Init is not called for a clipless object.
            return;
        }

        // Each enable starts a new run from the delay; deactivating the GameObject stops the
        // running coroutine.
        if (!VRSound)
        {
            StartCoroutine(PlaySound());
        }
        else
        {
            StartCoroutine(PlayVRSound());

        }
       
    }

    /// <summary>
    /// Closes the subtitle window whenever the object is deactivated, including mid-play and by
    /// EventEnded.
    /// </summary>
    private void OnDisable()
    {
        if (UISub)
        {
            if (removeTime > 0)
                Singleton_PrefabUI<UISubController>.instance.CloseSubWindow(removeTime, subType);
        }
    }
    #endregion


    #region User Method
    //강제 꺼주기  
    public void SoundStop()
    {
        // Stops both the plain and the Resonance source, each only if assigned.
        if (audioSource != null)
        {
            audioSource.Stop();
        }

        if (vrAudioSource != null)
        {
            vrAudioSource.audioSource.Stop();
        }
    }

    #endregion



    /// <summary>
    /// Text follows the subtitle language, which is read separately from the audio language, so
    /// English audio can run with Korean text.
    /// </summary>
    void SetText()
    {
        string _text = string.Empty;
        switch (Singleton<UserInfo>.Instance.GetSubLanguage())
        {
            case eLanguage.KOR:
                _text = text;
                break;
            case eLanguage.ENG:
                _text = engText;
                break;
            case eLanguage.CHN:
                _text = chnText;
                break;
            case eLanguage.JAP:
                _text = japText;
                break;
            default:
                _text = text;
                break;
        }

        // An empty string for the chosen language shows nothing; unlike the clips, there is no
        // fallback to the Korean text.
        if (!string.IsNullOrEmpty(_text))
        {
            if (UISub)
            {
                // Korean windows use a fixed size of 50 instead of fontSize.
                if (Singleton<UserInfo>.Instance.GetSubLanguage() == eLanguage.KOR)
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(subType, _text, InFadetime, 50);
                else
                    Singleton_PrefabUI<UISubController>.instance.OpenWindow(subType, _text, InFadetime, (int)fontSize);
            }
            else
            {
                // Set before the text is shown, so the end-of-play checks in both coroutines read
                // this object's triggerRemove.
                Singleton<TxMeshRotationRemove>.Instance.bIsTriggerRemove = triggerRemove;

                // The floating text is timed to 0.5 s before the clip ends, e.g. a 4.2 s clip
                // gives 3.7. A language without its own clip uses audioClip, as in Init. An
                // unlisted language uses InFadetime instead.
                float TriggerDelay = 0;
                switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
                {
                    case eLanguage.KOR:
                        TriggerDelay = audioClip.length - 0.5f;
                        break;
                    case eLanguage.ENG:
                        TriggerDelay = (engAudioClip != null ? engAudioClip : audioClip).length - 0.5f;
                        break;
                    case eLanguage.CHN:
                        TriggerDelay = (chnAudioClip != null ? chnAudioClip : audioClip).length - 0.5f;
                        break;
                    case eLanguage.JAP:
                        TriggerDelay = (japAudioClip != null ? japAudioClip : audioClip).length - 0.5f;
                        break;
                    default:
                        TriggerDelay = InFadetime;
                        break;
                }


                // None places the text on this transform with the follow variant; other values use
                // a TxSetPosition point.
                if (txType == TxPosition.None)
                {
                    Singleton<TxMeshRotationRemove>.Instance.SetActiveTextWithAlphaFollow(transform, _text, fontSize, TriggerDelay);
                }
                else
                {
                    if (bIsBilBoard)
                    {
                        Singleton<TxMeshRotationRemove>.Instance.SetActiveTextWithAlpha(Singleton<TxSetPosition>.Instance.GetTxPosition(txType), _text, fontSize, TriggerDelay);
                        // Parenting is done after the text is shown, so it moves with the camera
                        // view.
                        Singleton<TxMeshRotationRemove>.Instance.SetParent(Camera.main.transform);
                    }
                    else
                    {
                        Singleton<TxMeshRotationRemove>.Instance.SetActiveTextWithAlpha(Singleton<TxSetPosition>.Instance.GetTxPosition(txType), _text, fontSize,TriggerDelay);
                    }
                }
            }
        }
    }

    /// <summary>
    /// As in the instant-trigger branch in OnEnable, these loops skip null entries.
    /// </summary>
    void StartFunctrions()
    {
        if (animator != null)
            animator.enabled = true;
        if (ActiveUI != null)
            ActiveUI.SetActive(true);

        if (ActiveObjs != null && ActiveObjs.Count > 0)
        {
            for (int i = 0; i < ActiveObjs.Count; i++)
            {
                if (ActiveObjs[i] != null)
                    ActiveObjs[i].SetActive(true);
            }
        }

        if (ActiveAnimator != null && ActiveAnimator.Count > 0)
        {
            foreach (var a in ActiveAnimator)
            {
                if (a != null)
                    a.enabled = true;
            }
        }

        if (StartDisableUI != null)
        {
            if (StartDisableUI.GetComponent<UIImgFadeOut>() != null)
                StartDisableUI.GetComponent<UIImgFadeOut>().DisableSprite();
            else
                StartDisableUI.SetActive(false);
        }

        if (StartActiveObjs != null && StartActiveObjs.Length > 0)
        {
            foreach (var a in StartActiveObjs)
            {
                if (a != null)
                    a.gameObject.SetActive(true);
            }
        }

        if (StartDisableObjs != null && StartDisableObjs.Length > 0)
        {
            foreach (var a in StartDisableObjs)
            {
                if (a != null)
                    a.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Has no body; the end toggles are written out in each coroutine instead.
    /// </summary>
    void EndedFunctions()
    {
    }
    
    //---Coroutine Function

    IEnumerator PlayVRSound()
    {
        // Init runs before the delay so the sources and mixer routing are ready when the clip is
        // assigned.
        Init();
        float waitDelay = Delay;

        // Same language-to-delay mapping as PlaySound; the value is read once, so a language
        // change during the wait does not alter it.
        switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
        {
            case eLanguage.KOR:
                waitDelay = Delay;
                break;
            case eLanguage.ENG:
                waitDelay = engDelay;
                break;
            case eLanguage.CHN:
                waitDelay = chnDelay;
                break;
            case eLanguage.JAP:
                waitDelay = japDelay;
                break;
            default:
                waitDelay = Delay;
                break;
        }

        yield return YieldInstructionCache.WaitForSeconds(waitDelay);

        SetText();

        // In the VR path start toggles run right after the delay, before the mission guide and
        // before Play, and even when bisMemo is set.
        StartFunctrions();

        bIsPlaying = true;

        
        // With a configured event other than BattleEvent, MissionGuide plays first and the clip
        // waits for its full length.
        if (EventSendMessageName != global::EventSendMessageName.None && EventActiveObj != null)
        {
            if (EventSendMessageName == global::EventSendMessageName.BattleEvent)
            {

            }
            else
            {
                Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.MissionGuide);

                yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.MissionGuide.length);
            }
        }

        // Stops any earlier play on this source before the clip is swapped.
        if (vrAudioSource.audioSource.isPlaying)
            vrAudioSource.audioSource.Stop();

        vrAudioSource.audioSource.loop = Loop;
        vrAudioSource.audioSource.volume = volume;

        // The clip is reassigned on every run, so a change of audio language between enables is
        // picked up even though Init runs only once.
        switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
        {
            case eLanguage.KOR:
                vrAudioSource.audioSource.clip = audioClip;
                break;
            case eLanguage.ENG:
                if (engAudioClip != null)
                    vrAudioSource.audioSource.clip = engAudioClip;
                else
                    vrAudioSource.audioSource.clip = audioClip;
                break;
            case eLanguage.CHN:
                if (chnAudioClip != null)
                    vrAudioSource.audioSource.clip = chnAudioClip;
                else
                    vrAudioSource.audioSource.clip = audioClip;
                break;
            case eLanguage.JAP:
                if (japAudioClip != null)
                    vrAudioSource.audioSource.clip = japAudioClip;
                else
                    vrAudioSource.audioSource.clip = audioClip;
                break;
            default:
                vrAudioSource.audioSource.clip = audioClip;
                break;
        }

        vrAudioSource.audioSource.Play();

        if(bisMemo)
        {
            yield break;
        }

        Debug.Log(gameObject.name +" vrAudioSource Play");


        // A looping clip ends the coroutine here, leaving the object active and bIsPlaying true.
        if (Loop == false)
        {
            // Waits the length of the clip assigned above; Pause does not extend this wait.
            yield return YieldInstructionCache.WaitForSeconds(vrAudioSource.audioSource.clip.length);


            if (DisableUI != null)
            {
                if (DisableUI.GetComponent<UIImgFadeOut>() != null)
                    DisableUI.GetComponent<UIImgFadeOut>().DisableSprite();
                else
                    DisableUI.SetActive(false);
            }

            if (EndedActiveUI != null)
                EndedActiveUI.SetActive(true);

            if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
            {
                foreach (var a in EndedActiveObjs)
                {
                    if (a != null)
                        a.SetActive(true);
                }
            }

            if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
            {
                foreach (var a in EndedDisableObjs)
                {
                    if (a != null)
                        a.SetActive(false);
                }
            }

            // No event: deactivate unless bIsEndedDisable is set.
            if (EventSendMessageName == global::EventSendMessageName.None || EventActiveObj == null)
            {
                bIsPlaying = false;

                if (!bIsEndedDisable)
                    gameObject.SetActive(false);
            }
            else
            {
                if (EventActiveObj == null)
                {
                    bIsPlaying = false;

                    if (!bIsEndedDisable)
                        gameObject.SetActive(false);

                    yield break;
                }

                if (EventSendMessageName == global::EventSendMessageName.BattleEvent)
                {

                }
                else
                {
                    Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionGuide);
                }
                
                // Waits the ActionGuide length even for BattleEvent, where no guide was played.
                yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.ActionGuide.length);

                // The receiver is found on this object or an ancestor and gets this GameObject as
                // its argument.
                transform.SendMessageUpwards(EventSendMessageName.ToString(), gameObject);
            }
        }
        else
        {
            yield break;
        }

        // Both the event and the no-event branch reach this point.
        if (!Singleton<TxMeshRotationRemove>.Instance.bIsTriggerRemove)
        {
            Singleton<TxMeshRotationRemove>.Instance.SetRotationRemove(removeTime);
        }
    }
   
    IEnumerator PlaySound()
    {
        // Init first, so that audioSource exists (added if missing) before it is configured below.
        Init();
        float waitDelay = Delay;

        switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
        {
            case eLanguage.KOR:
                waitDelay = Delay;
                break;
            case eLanguage.ENG:
                waitDelay = engDelay;
                break;
            case eLanguage.CHN:
                waitDelay = chnDelay;
                break;
            case eLanguage.JAP:
                waitDelay = japDelay;
                break;
            default:
                waitDelay = Delay;
                break;
        }

        yield return YieldInstructionCache.WaitForSeconds(waitDelay);

        SetText();

        // Only the animator starts here; the other start toggles run after Play through
        // StartFunctrions, and bisMemo skips them.
        if (animator != null)
            animator.enabled = true;

        bIsPlaying = true;

        if (EventSendMessageName != global::EventSendMessageName.None && EventActiveObj != null)
        {
            if (EventSendMessageName == global::EventSendMessageName.BattleEvent)
            {

            }
            else
            {
                Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.MissionGuide);

                yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.MissionGuide.length);

            }
        }

        Debug.Log(gameObject.name + " Audio Play");
        // Clears outlines through EventMgr just before the voice starts.
        Singleton<EventMgr>.Instance.AllVisibleOffOutline();

        // Clip, loop, volume and minDistance are reapplied on every run, including for a source
        // Init left untouched because it had a mixer group.
        audioSource.loop = Loop;

        switch (Singleton<UserInfo>.Instance.GetAudioLanguage())
        {
            case eLanguage.KOR:
                audioSource.clip = audioClip;
                break;
            case eLanguage.ENG:
                if (engAudioClip != null)
                    audioSource.clip = engAudioClip;
                else
                    audioSource.clip = audioClip;
                break;
            case eLanguage.CHN:
                if (chnAudioClip != null)
                    audioSource.clip = chnAudioClip;
                else
                    audioSource.clip = audioClip;
                break;
            case eLanguage.JAP:
                if (japAudioClip != null)
                    audioSource.clip = japAudioClip;
                else
                    audioSource.clip = audioClip;
                break;
            default:
                audioSource.clip = audioClip;
                break;
        }
       
        audioSource.volume = volume;
        audioSource.playOnAwake = false;
        audioSource.minDistance = SoundRange;
        
        audioSource.Play();

        // Ends before StartFunctrions, so with bisMemo no start toggles run beyond the animator.
        if(bisMemo)
        {
            yield break;
        }

        StartFunctrions();

        if (Loop == false)
        {
            // Waits the length of the clip that was just assigned, e.g. a 6 s English clip waits 6
            // s whatever audioClip's length is.
            yield return YieldInstructionCache.WaitForSeconds(audioSource.clip.length);
            
            // Runs when any language's text is set, so the subtitle of whichever language was
            // shown is cleaned up.
            if (!string.IsNullOrEmpty(text + engText + chnText + japText))
            {
                if (UISub)
                {
                    if (removeTime > 0)
                        Singleton_PrefabUI<UISubController>.instance.CloseSubWindow(removeTime, subType);
                }
                else
                {
                    // A path sends the floating text along curve; without one, removal depends on
                    // bIsTriggerRemove.
                    if(curve != null)
                    {

                        Singleton<TxMeshRotationRemove>.Instance.PlayPathFollowMeshs(curve, pathFollowTime, followSpeed, pathFollowAlpha);
                    }
                    else
                    {
                        Debug.Log(audioClip.name +" Ended###");                        

                        if (!Singleton<TxMeshRotationRemove>.Instance.bIsTriggerRemove)
                        {
                            Singleton<TxMeshRotationRemove>.Instance.SetRotationRemove(removeTime);
                        }
                    }
                }
            }
                
            // DisableUI is only hidden here if it is still active; the VR path hides it without
            // this check.
            if (DisableUI != null && DisableUI.activeSelf)
            {
                if (DisableUI.GetComponent<UIImgFadeOut>() != null)
                    DisableUI.GetComponent<UIImgFadeOut>().DisableSprite();
                else
                    DisableUI.SetActive(false);
            }

            if (EndedActiveUI != null)
                EndedActiveUI.SetActive(true);

            if (EndedActiveObjs != null && EndedActiveObjs.Length > 0)
            {
                foreach (var a in EndedActiveObjs)
                {
                    if (a != null)
                        a.SetActive(true);
                }
            }

            if (EndedDisableObjs != null && EndedDisableObjs.Length > 0)
            {
                foreach (var a in EndedDisableObjs)
                {
                    if (a != null)
                        a.SetActive(false);
                }
            }


            // Same end branching as PlayVRSound: without an event deactivate unless
            // bIsEndedDisable is set; with one, play ActionGuide and send the event after its
            // length.
            if (EventSendMessageName == global::EventSendMessageName.None || EventActiveObj == null)
            {
                bIsPlaying = false;

                if (!bIsEndedDisable)
                    gameObject.SetActive(false);
            }
            else
            {
                Debug.Log(EventSendMessageName);
                if (EventActiveObj == null)
                {                    
                    bIsPlaying = false;

                    if (!bIsEndedDisable)
                        gameObject.SetActive(false);

                    yield break;
                }

                if (EventSendMessageName == global::EventSendMessageName.BattleEvent)
                {

                }
                else
                {
                    Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionGuide);
                }

                yield return YieldInstructionCache.WaitForSeconds(Singleton<BGMManager>.Instance.ActionGuide.length);
                transform.SendMessageUpwards(EventSendMessageName.ToString(), gameObject);
            }
        }
        else
        {

            yield break;
        }

    }

    /// <summary>
    /// Completes an event: DrawingEvent and BattleEvent play ActionSuccess, EventActiveObj is
    /// activated, then this object is deactivated, which also runs OnDisable.
    /// </summary>
    public void EventEnded()
    {
        if (EventSendMessageName == global::EventSendMessageName.DrawingEvent || EventSendMessageName == global::EventSendMessageName.BattleEvent)
        {
            Singleton<BGMManager>.Instance.PlaySoundEffect(Singleton<BGMManager>.Instance.ActionSuccess);
        }

        Debug.Log("EventEnded : " + (EventActiveObj != null ? EventActiveObj.name : string.Empty));
        bIsPlaying = false;

        if (EventActiveObj != null)
        {
            EventActiveObj.SetActive(true);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pauses only audioSource, not vrAudioSource; the coroutines' timed waits keep running while
    /// paused.
    /// </summary>
    public void Pause()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Pause();
        }

        IsPause = true;
        Debug.Log(gameObject.name + " / Pause");
    }
    /// <summary>
    /// Unpauses only when Pause was called first; otherwise it only logs.
    /// </summary>
    public void Resume()
    {
        if (IsPause)
        {
            audioSource.UnPause();
            IsPause = false;
        }

        Debug.Log(gameObject.name + " / Resume");
    }


}
