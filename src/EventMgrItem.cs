/*
 * Shows one of nine child icon objects over an interaction target and remembers that target,
 * either a BaseEvent or a plain GameObject. Init runs once, from whichever of Awake or Start comes
 * first, binds each icon to the child of the same name and caches the audio components. The
 * VisibleOn and EyeVisible overloads switch an icon on and record the target, while VisibleOff and
 * VisibleOffNotEye switch icons off and clear both targets. GetState reads back which icon is
 * showing. The two target overloads compare that state with the requested icon and play the "BB"
 * effect in blind mode when they differ.
 */
using UnityEngine;

public class EventMgrItem : MonoBehaviour
{
    /// <summary>
    /// Set by the first Init call, so the calls from Awake and Start together bind the children
    /// only once.
    /// </summary>
    bool bIsInit = false;

    [SerializeField]
    eTouchIcon touchIcon = eTouchIcon.e_None;

    [SerializeField]
    GameObject pickIcon;

    [SerializeField]
    GameObject clickIcon;

    [SerializeField]
    GameObject hideIcon;

    [SerializeField]
    GameObject lockIcon;

    [SerializeField]
    GameObject openIcon;

    [SerializeField]
    GameObject eyeIcon;

    [SerializeField]
    GameObject pinchIcon;

    [SerializeField]
    GameObject throwIcon;

    [SerializeField]
    GameObject pullIcon;

    /// <summary>
    /// True while an icon is meant to be showing. The VisibleOn overloads set it, EyeVisible copies
    /// its result into it, and VisibleOff, VisibleOffNotEye and the default switch cases clear it.
    /// </summary>
    bool bisVisible;



    /// <summary>
    /// Target recorded by VisibleOn(BaseEvent) and EyeVisible(BaseEvent). VisibleOff and
    /// VisibleOffNotEye reset it to null.
    /// </summary>
    [SerializeField]
    BaseEvent be;

    /// <summary>
    /// Target recorded by VisibleOn(GameObject, eTouchIcon) and EyeVisible(GameObject, bool).
    /// VisibleOff and VisibleOffNotEye reset it to null.
    /// </summary>
    [SerializeField]
    GameObject go;

    ResonanceAudioSource vrAudio;
    AudioSource audioSource;

    public bool bIsVisible { get { return bisVisible; } }
    public BaseEvent IconTarget { get { return be; } }
    public GameObject IconTargetObj { get { return go; } }


    void Awake ()
    {
        Init();
    }

    // Use this for initialization
    void Start ()
    {
        Init();
    }

    /// <summary>
    /// A child named Pick, Click and so on replaces any reference set in the Inspector. Where no
    /// such child exists, the serialized reference is kept. The audio lookups fill only fields that
    /// are still null.
    /// </summary>
    void Init()
    {
        if (bIsInit)
            return;
        bIsInit = true;

        if (transform.Find("Pick") != null)
        {
            pickIcon = transform.Find("Pick").gameObject;
        }

        if (transform.Find("Click") != null)
        {
            clickIcon = transform.Find("Click").gameObject;
        }

        if (transform.Find("Hide") != null)
        {
            hideIcon = transform.Find("Hide").gameObject;
        }

        if (transform.Find("Lock") != null)
        {
            lockIcon = transform.Find("Lock").gameObject;
        }

        if (transform.Find("Open") != null)
        {
            openIcon = transform.Find("Open").gameObject;
        }

        if (transform.Find("Eye") != null)
        {
            eyeIcon = transform.Find("Eye").gameObject;
        }

        if (transform.Find("Pinch") != null)
        {
            pinchIcon = transform.Find("Pinch").gameObject;
        }

        if (transform.Find("Throw") != null)
        {
            throwIcon = transform.Find("Throw").gameObject;
        }

        if (transform.Find("Pull") != null)
        {
            pullIcon = transform.Find("Pull").gameObject;
        }

        if (vrAudio == null)
        {
            vrAudio = gameObject.GetComponent<ResonanceAudioSource>();
        }

        if (audioSource == null)
        {
            audioSource = gameObject.GetComponent<AudioSource>();
        }
    }

    void OnDestroy ()
    {
        pickIcon = null;
        clickIcon = null;
        hideIcon = null;
        lockIcon = null;
        openIcon = null;
        openIcon = null;
        eyeIcon = null;
        pinchIcon = null;
        throwIcon = null;
        pullIcon = null;
        be = null;
        go = null;
        vrAudio = null;
        audioSource = null;
    }

    /// <summary>
    /// Hides all nine icons, the eye included, and forgets both targets. An unset icon is logged
    /// and skipped.
    /// </summary>
    public void VisibleOff()
    {
        ObjectNullCheckAncActive( pickIcon       , false );
        ObjectNullCheckAncActive( clickIcon      , false );
        ObjectNullCheckAncActive( hideIcon       , false );
        ObjectNullCheckAncActive( lockIcon       , false );
        ObjectNullCheckAncActive( openIcon       , false );
        ObjectNullCheckAncActive( eyeIcon        , false );
        ObjectNullCheckAncActive( pinchIcon      , false );
        ObjectNullCheckAncActive( throwIcon      , false );
        ObjectNullCheckAncActive( pullIcon       , false );

        bisVisible  = false;
        be          = null;
        go          = null;
    }

    /// <summary>
    /// Works like VisibleOff but leaves the eye icon as it is. This lets EyeVisible clear the
    /// action icons and then set the eye on its own.
    /// </summary>
    public void VisibleOffNotEye()
    {
        ObjectNullCheckAncActive(pickIcon    , false);
        ObjectNullCheckAncActive(clickIcon   , false);
        ObjectNullCheckAncActive(hideIcon    , false);
        ObjectNullCheckAncActive(lockIcon    , false);
        ObjectNullCheckAncActive(openIcon    , false);
        ObjectNullCheckAncActive(pinchIcon   , false);
        ObjectNullCheckAncActive(throwIcon   , false);
        ObjectNullCheckAncActive(pullIcon    , false);

        bisVisible = false;
        be = null;
        go = null;
    }

    /// <summary>
    /// Returns the first active icon in a fixed order: pick, click, hide, lock, open, pinch, throw,
    /// pull, and eye last. If pick and eye are both active, the result is e_Pick. Returns e_None
    /// when none is active. Every icon field must be set, because activeSelf is read here without
    /// the null check used elsewhere.
    /// </summary>
    public eTouchIcon GetState()
    {
        if (pickIcon.activeSelf == true)
        {
            return eTouchIcon.e_Pick;
        }

        if (clickIcon.activeSelf == true)
        {
            return eTouchIcon.e_Click;

        }

        if (hideIcon.activeSelf == true)
        {
            return eTouchIcon.e_Hide;

        }

        if (lockIcon.activeSelf == true)
        {
            return eTouchIcon.e_Lock;

        }

        if (openIcon.activeSelf == true)
        {
            return eTouchIcon.e_Open;
        }


        if (pinchIcon.activeSelf == true)
        {
            return eTouchIcon.e_Pinch;
        }

        if (throwIcon.activeSelf == true)
        {
            return eTouchIcon.e_Throw;
        }

        if (pullIcon.activeSelf == true)
        {
            return eTouchIcon.e_Pull;
        }

        if (eyeIcon.activeSelf == true)
        {
            return eTouchIcon.e_Eye;
        }

        return eTouchIcon.e_None;
    }

    /// <summary>
    /// Only switches the requested icon on. Icons already on stay on, and neither target field
    /// changes. Unlike the target overloads, this one plays no sound, can show the eye icon and
    /// does not hide it first.
    /// </summary>
    public void VisibleOn(eTouchIcon inIcon)
    {
        bisVisible = true;
        switch (inIcon)
        {
            case eTouchIcon.e_Pick:
                {
                    ObjectNullCheckAncActive(pickIcon, true);
                    break;
                }
            case eTouchIcon.e_Click:
                {
                    ObjectNullCheckAncActive(clickIcon, true);
                    break;
                }
            case eTouchIcon.e_Hide:
                {
                    ObjectNullCheckAncActive(hideIcon, true);
                    break;
                }
            case eTouchIcon.e_Lock:
                {
                    ObjectNullCheckAncActive(lockIcon, true);
                    break;
                }
            case eTouchIcon.e_Open:
                {
                    ObjectNullCheckAncActive(openIcon, true);
                    break;
                }
            case eTouchIcon.e_Pinch:
                {
                    ObjectNullCheckAncActive(pinchIcon, true);
                    break;
                }
            case eTouchIcon.e_Throw:
                {
                    ObjectNullCheckAncActive(throwIcon, true);
                    break;
                }
            case eTouchIcon.e_Pull:
                {
                    ObjectNullCheckAncActive(pullIcon, true);
                    break;
                }
            case eTouchIcon.e_Eye:
                {
                    ObjectNullCheckAncActive(eyeIcon, true);
                    break;
                }


            // Any value without a case, such as e_None, hides every icon and leaves both targets
            // null.
            default:
                {
                    bisVisible  = false;
                    be          = null;
                    go          = null;
                    VisibleOff();
                    break;
                }
        }
    }

    /// <summary>
    /// Records inBe as the target and shows the icon named by its touchIcon field. inBe must not be
    /// null, because touchIcon is read from it directly.
    /// </summary>
    public void VisibleOn(BaseEvent inBe)
    {
        bisVisible = true;
        be = inBe;

        // GetState is read before any icon changes. For example, with e_Pick showing and e_Click
        // requested, the cue is considered. The log line is written even when blind mode is off or
        // the clip is missing.
        if (GetState() != be.touchIcon)
        {
            Debug.Log("Play BB Sound");
            if (BGMManager.Instance.GetSoundEffect("BB") != null && UserInfo.Instance.bisBlindMode == true)
            {
                // Assigning the clip and calling Play replaces a cue still sounding on this
                // source. The GameObject overload uses PlayOneShot instead.
                audioSource.clip = BGMManager.Instance.GetSoundEffect("BB");
                audioSource.Play();
            }
        }

        // Only the eye is switched off here. Any other action icon already on stays on, so
        // GetState reports whichever comes first in its order.
        ObjectNullCheckAncActive(eyeIcon, false);
        switch (be.touchIcon)
        {
            case eTouchIcon.e_Pick:
            {
                ObjectNullCheckAncActive(pickIcon, true);
                break;
            }
            case eTouchIcon.e_Click:
            {
                ObjectNullCheckAncActive(clickIcon, true);
                break;
            }
            case eTouchIcon.e_Hide:
            {
                ObjectNullCheckAncActive(hideIcon, true);
                break;
            }
            case eTouchIcon.e_Lock:
            {
                ObjectNullCheckAncActive(lockIcon, true);
                break;
            }
            case eTouchIcon.e_Open:
            {
                ObjectNullCheckAncActive(openIcon, true);
                break;
            }
            case eTouchIcon.e_Pinch:
            {
                ObjectNullCheckAncActive(pinchIcon, true);
                break;
            }
            case eTouchIcon.e_Throw:
            {
                ObjectNullCheckAncActive(throwIcon, true);
                break;
            }
            case eTouchIcon.e_Pull:
            {
                ObjectNullCheckAncActive(pullIcon, true);
                break;
            }
            // e_Eye has no case in this switch. A target whose touchIcon is e_Eye or e_None
            // therefore hides every icon and is not kept as the target.
            default:
            {
                bisVisible  = false;
                be          = null;
                VisibleOff();
                break;
            }
        }
    }

    /// <summary>
    /// Follows the same steps as the BaseEvent overload but records obj as the target, with the
    /// icon type supplied by the caller.
    /// </summary>
    public void VisibleOn( GameObject obj , eTouchIcon icon )
    {
        bisVisible  = true;
        go          = obj;
        if (GetState() != icon)
        {
            Debug.Log("Play BB Sound");
            if (BGMManager.Instance.GetSoundEffect("BB") != null && UserInfo.Instance.bisBlindMode == true)
            {
                // PlayOneShot leaves the source's clip untouched and lets a new cue overlap one
                // still playing.
                audioSource.PlayOneShot(BGMManager.Instance.GetSoundEffect("BB"));
            }
        }

        ObjectNullCheckAncActive(eyeIcon, false);
        switch (icon)
        {
            case eTouchIcon.e_Pick:
            {
                ObjectNullCheckAncActive(pickIcon, true);
                break;
            }
            case eTouchIcon.e_Click:
            {
                ObjectNullCheckAncActive(clickIcon, true);
                break;
            }
            case eTouchIcon.e_Hide:
            {
                ObjectNullCheckAncActive(hideIcon, true);
                break;
            }
            case eTouchIcon.e_Lock:
            {
                ObjectNullCheckAncActive(lockIcon, true);
                break;
            }
            case eTouchIcon.e_Open:
            {
                ObjectNullCheckAncActive(openIcon, true);
                break;
            }
            case eTouchIcon.e_Pinch:
            {
                ObjectNullCheckAncActive(pinchIcon, true);
                break;
            }
            case eTouchIcon.e_Throw:
            {
                ObjectNullCheckAncActive(throwIcon, true);
                break;
            }
            case eTouchIcon.e_Pull:
            {
                ObjectNullCheckAncActive(pullIcon, true);
                break;
            }
            default:
            {
                bisVisible  = false;
                go          = null;
                VisibleOff();
                break;
            }
        }
    }

    /// <summary>
    /// Hides the action icons and then sets the eye to result. With result false, no icon shows but
    /// inBe is still recorded as the target. eyeIcon must be set, because it is used without the
    /// null check.
    /// </summary>
    public void EyeVisible (BaseEvent inBe, bool result )
    {
        VisibleOffNotEye();
        bisVisible  = result;
        be          = inBe;
        eyeIcon.SetActive( result );
    }

    /// <summary>
    /// VisibleOffNotEye has already cleared both targets, so after this call only go holds a
    /// target.
    /// </summary>
    public void EyeVisible(GameObject inObj, bool result)
    {
        VisibleOffNotEye();
        bisVisible  = result;
        go          = inObj;
        eyeIcon.SetActive(result);
    }

    /// <summary>
    /// Logs a missing icon instead of throwing, so one unset icon does not stop the calls that
    /// follow it from switching the rest.
    /// </summary>
    void ObjectNullCheckAncActive ( GameObject inObj , bool result )
    {
        if (inObj == null)
        {
            Debug.LogError("InObject NULL");
            return;
        }

        inObj.SetActive(result);
    }
}
