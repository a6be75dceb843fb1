/*
 * Plays a video and its timeline together while the hero is frozen, then moves the hero to a
 * marker and hands control back. OnEnable locks hero rotation and movement and hides the joystick,
 * then starts PlayVertical. PlayVertical starts the video, waits until it reports playing, then
 * starts the director and waits for its duration. SetChangeTrans then restores control and
 * disables this object, so the sequence can run again on the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimLineVideoCtrlPosChange : MonoBehaviour {
    [SerializeField]
    private TimeVideoClass verticalTimeLine;
    [SerializeField]
    private Transform heroChangeTrans;

    void OnEnable() {
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(false);
        verticalTimeLine.rootObj.SetActive(true);
        StartCoroutine(PlayVertical());
    }

    IEnumerator PlayVertical() {
        if(verticalTimeLine.playableDirector.playOnAwake) {
            verticalTimeLine.playableDirector.playOnAwake = false;
        }
        if(verticalTimeLine.videoPlayer.playOnAwake) {
            verticalTimeLine.videoPlayer.playOnAwake = false;
        }

        verticalTimeLine.videoPlayer.Play();

        // The director is started only after the video reports playing, so both begin together.
        while(gameObject.activeSelf) {
            if(verticalTimeLine.videoPlayer.isPlaying) {
                break;
            }
            yield return null;
        }

        verticalTimeLine.playableDirector.Play();
        yield return YieldInstructionCache.WaitForSeconds((float)verticalTimeLine.playableDirector.duration);
        SetChangeTrans();
    }
    
    void SetChangeTrans() {
        // With no marker assigned, the hero keeps its current position but still gets control
        // back.
        if(heroChangeTrans != null) {
            Singleton<HeroChecker>.Instance.heroCtrl.transform.position = heroChangeTrans.position;
        }

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(true);
        Singleton<HeroChecker>.Instance.heroCtrl.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
