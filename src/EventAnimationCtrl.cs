/*
 * A touchable event that, on each accepted touch, fires its animator's Action trigger, plays a
 * sound and activates objects. It alternates between a first and a second set of sound and
 * objects. Odd-numbered touches use the first set and also remove this event from EventMgr's list,
 * which hides its bound icon there. Even-numbered touches use the second set. A busy flag rejects
 * further touches until a coroutine clears it after aniAverageTime seconds.
 */
using UnityEngine;
using System.Collections;

public class EventAnimationCtrl : BaseEvent
{
    [SerializeField]
    private Animator activeAnimator;

    [SerializeField]
    private AudioClip firstSound;
    [SerializeField]
    private AudioClip secondSound;
    /// <summary>
    /// Length of the touch lock in seconds; it is read once in Start to build the cached wait.
    /// </summary>
    [SerializeField]
    private float aniAverageTime;
    [SerializeField]
    private bool bIsAnim;
    /// <summary>
    /// Touch counter whose parity picks the set; Start resets it to 0, overriding any serialized
    /// value.
    /// </summary>
    [SerializeField]
    private int idx;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private GameObject[] firstActiveObjs;
    [SerializeField]
    private GameObject[] SecondActiveObjs;

    /// <summary>
    /// currentSound is only overwritten when a clip is set, so a missing clip replays the last one
    /// used.
    /// </summary>
    private AudioClip currentSound;
    /// <summary>
    /// Built once in Start, so changing aniAverageTime afterwards does not change the lock length.
    /// </summary>
    private WaitForSeconds ws;

    void Start()
    {
        Init();
        bIsAnim = false;
        idx = 0;
        ws = new WaitForSeconds(aniAverageTime);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        activeAnimator = null;
        firstSound = null;
        secondSound = null;
        audioSource = null;
        firstActiveObjs = null;
        SecondActiveObjs = null;
    }
    public override void TouchEvent()
    {
        base.TouchEvent();
        // base.TouchEvent has already run at this point, so even rejected touches reach the base
        // class.
        if (bIsAnim)
            return;
        Debug.Log("TouchEvent");
        bIsAnim = true;
        if (activeAnimator != null)
        {
            if (!activeAnimator.enabled)
                activeAnimator.enabled = true;
            activeAnimator.SetTrigger("Action");
        }
        // The counter runs 1, 2, 3 and so on: touches 1 and 3 take the first branch and touch 2
        // takes the second.
        idx++;
        if (idx % 2 == 1)
        {
            if (firstSound != null)
            {
                // currentSound is only overwritten when a clip is set, so a missing clip replays the
                // last one used.
                currentSound = firstSound;
            }
            if (firstActiveObjs != null && firstActiveObjs.Length > 0)
            {
                foreach (var item in firstActiveObjs)
                {
                    if (item != null)
                        item.SetActive(true);
                }
            }
            // Removal also switches off the icon bound to this event, and EventMgr's LateUpdate
            // stops checking its range from then on.
            Singleton<EventMgr>.Instance.RemoveEvents(this);
        }
        else
        {
            if (secondSound != null)
            {
                currentSound = secondSound;
            }
            if (SecondActiveObjs != null && SecondActiveObjs.Length > 0)
            {
                foreach (var item in SecondActiveObjs)
                {
                    if (item != null)
                        item.SetActive(true);
                }
                for (int i = 0; i < SecondActiveObjs.Length; i++)
                {
                    if (SecondActiveObjs[i] != null)
                    {
                        SecondActiveObjs[i].SetActive(true);
                    }
                }
            }
        }
        if (audioSource != null && currentSound != null)
        {
            audioSource.clip = currentSound;
            audioSource.Play();
        }
        // bIsAnim is cleared only when this coroutine completes, aniAverageTime seconds later.
        StartCoroutine(AniEndedCheck());
    }

    private IEnumerator AniEndedCheck()
    {
        yield return ws;
        bIsAnim = false;
    }
}
