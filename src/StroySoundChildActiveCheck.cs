/*
 * Keeps a count of active children and deactivates itself when the count reaches zero. Children
 * raise the count with ChildActiveAdd and lower it with ChildActiveCheck, and AllVisibleOff closes
 * the object at once. On enable it passes the begin flags to HeroChecker.SetHeroRotAndMove, and on
 * finishing it passes the ended flags, unless memoCheck reports bIsVisible.
 */
using UnityEngine;

public class StroySoundChildActiveCheck : MonoBehaviour {
    [SerializeField] private bool beginRot;
    [SerializeField] private bool beginMove;
    [SerializeField] private bool beginTouch;
    [SerializeField] private bool endedRot;
    [SerializeField] private bool endedMove;
    [SerializeField] private bool endedTouch;
    [Space(10)][SerializeField] private TweenAlphaCtrl memoCheck; // MemoScene의 TweenAlpha 가시성을 체크하여 게임 Object를 비 활성화시킴

    public int childCount;
    float tempSpeed;

    [SerializeField] private bool beginState = true;
    [SerializeField] private bool endedState = true;
    // Use this for initialization
    void Start() {
        // Start overwrites childCount, so ChildActiveAdd calls from children enabled before Start
        // leave no trace. Inactive children are subtracted: 4 children with 1 inactive give 3.
        childCount = transform.childCount;
        for (int i = 0; i < transform.childCount; i++) {
            if (!transform.GetChild(i).gameObject.activeSelf) {
                childCount--;
                Debug.LogError(transform.GetChild(i).name);
            }
            // A child named heroPoint sets the hero's position and rotation, and it is counted
            // like any other child.
            if(transform.GetChild(i).name == "heroPoint") {
                if (Singleton<HeroChecker>.Instance != null) Singleton<HeroChecker>.Instance.SetHeroPositionWithRot(transform.GetChild(i).position, transform.GetChild(i).rotation);
            }
        }
    }

    private void OnEnable() {
        if (Singleton<HeroChecker>.Instance != null && beginState) {
            Debug.LogWarning(gameObject.name + " / " + beginRot + " / " + beginMove + " / " + beginTouch);
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(beginRot, beginMove, beginTouch);
        }
    }

    public void ChildActiveCheck() {
        childCount--;

        if (childCount <= 0) {
            // With the memo visible, the object deactivates without applying the ended flags, and
            // OnDisable returns early for the same reason.
            if (memoCheck != null && memoCheck.bIsVisible) {
                Debug.Log("memoCheck.bIsVisible : " + memoCheck.bIsVisible);
                this.gameObject.SetActive(false);
                return;
            }
            if (endedState) Singleton<HeroChecker>.Instance.SetHeroRotAndMove(endedRot, endedMove, endedTouch);
            
            this.gameObject.SetActive(false);
        }
    }
    void Update () {
	    
	}

    void OnDisable() {
        if (memoCheck != null && memoCheck.bIsVisible) {
            Debug.Log("memoCheck.bIsVisible : " + memoCheck.bIsVisible);
            return;
        }

        if (endedState) {
            if (memoCheck != null && memoCheck.bIsVisible) {
                return;
            }
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(endedRot, endedMove, endedTouch);
        }
    }

    public void ChildActiveAdd() { 
        childCount++;
    }

    public void AllVisibleOff() {
        this.gameObject.SetActive(false);
    }
}
