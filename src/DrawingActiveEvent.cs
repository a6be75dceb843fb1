/*
 * Each time the object is enabled, it opens a black fade popup and passes it WaitDelegate, which
 * swaps one of two pairs of object lists and then deactivates this object. UserInfo.bIsJoyStick
 * picks the pair: the _H arrays when it is true, the plain arrays otherwise. Because the object
 * turns itself off, enabling it again replays both the fade and the swap.
 */
using UnityEngine;

public class DrawingActiveEvent : MonoBehaviour {
    [SerializeField] private GameObject[] activeObj;
    [SerializeField] private GameObject[] activeObj_H;
    [SerializeField] private GameObject[] disableObj;
    [SerializeField] private GameObject[] disableObj_H;
    [SerializeField]private float fadeInTime;
    [SerializeField]private float fadeOutTime;
    [SerializeField] private float waitTime;

    [SerializeField] private bool heroState;

    private void OnEnable() {
        // With heroState set, SetHeroRotAndMove(false, false, true) is called before the fade
        // opens.
        if (heroState) {
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, true);
        }
        Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(Color.black, fadeInTime, fadeOutTime, waitTime, WaitDelegate, ResultDele);
    }

    public void WaitDelegate() {
        if (Singleton<UserInfo>.Instance.bIsJoyStick) {
            // Null arrays and null entries are skipped. Activation runs before deactivation, so an
            // object in both lists ends up inactive.
            if (activeObj_H != null && activeObj_H.Length > 0) {
                for (int i = 0; i < activeObj_H.Length; i++) {
                    if (activeObj_H[i] != null) {
                        activeObj_H[i].SetActive(true);
                    }
                }
            }

            if (disableObj_H != null && disableObj_H.Length > 0) {
                for (int i = 0; i < disableObj_H.Length; i++) {
                    if (disableObj_H[i] != null) {
                        disableObj_H[i].SetActive(false);
                    }
                }
            }
        }
        else {
            if (activeObj != null && activeObj.Length >= 0) {
                for (int i = 0; i < activeObj.Length; i++) {
                    if (activeObj[i] != null) {
                        activeObj[i].SetActive(true);
                    }
                }
            }

            if (disableObj != null && disableObj.Length >= 0) {
                for (int i = 0; i < disableObj.Length; i++) {
                    if (disableObj[i] != null) {
                        disableObj[i].SetActive(false);
                    }
                }
            }
        }

        // Deactivating itself lets the next activation run OnEnable again.
        gameObject.SetActive(false);
    }

    public void ResultDele(bool b) { 
    }
}
