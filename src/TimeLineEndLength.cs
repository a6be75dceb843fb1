/*
 * Fades the screen to black near the end of a timeline, moves the hero onto a marker transform,
 * deactivates this object and gives hero control back. Start launches the coroutine only when a
 * director with an asset is assigned. A playableTime of exactly zero means the director's own
 * duration is used, and the hero is locked first. Any other value is taken as the length, and a
 * longer fade is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineEndLength : MonoBehaviour {

    [SerializeField]
    private PlayableDirector playableDirector;
    [SerializeField]
    private Transform heroChangeTrans;
    [SerializeField]
    private float playableTime = 0;

	// Use this for initialization
	private void Start ()
    {
		if(playableDirector != null && playableDirector.playableAsset != null)
        {
            StartCoroutine(SetTimeLineEndedPoint());
        }
	}
	
    private IEnumerator SetTimeLineEndedPoint()
    {
        // This is an exact-zero test. With a director duration of 10, the coroutine fades in,
        // waits 9 s and then fades again with 0.5 s in and 0.5 s out.
        if (playableTime.Equals(0f))
        {
            Singleton<HeroChecker>.Instance.SetHeroRotAndMove(false, false, false);
            Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(Color.black, 0.5f, 0.5f);

            yield return YieldInstructionCache.WaitForSeconds((float)playableDirector.duration - 1f);

            Singleton_PrefabUI<PopUpUITweenAlphaNoneDelay>.instance.OpenWindow(Color.black, 0.5f, 0.5f);

        }
        else
        {
            // With playableTime 6, it waits 5 s, starts a fade with 1.5 s out, and waits 1 s more,
            // so the hero moves at the 6 s mark.
            yield return YieldInstructionCache.WaitForSeconds(playableTime - 1f);

            Singleton_PrefabUI<PopUpUITweenAlpha>.instance.OpenWindow(Color.black, 0.5f, 1.5f);

            yield return YieldInstructionCache.WaitForSeconds(1f);

        }

        if (heroChangeTrans != null)
        {
            // The hero is moved while the screen is covered by the fade.
            Singleton<HeroChecker>.Instance.heroCtrl.transform.position = heroChangeTrans.position;
            var yRotation = new Quaternion();
            var xRotation = new Quaternion();
            yRotation.eulerAngles = new Vector3(0, heroChangeTrans.rotation.eulerAngles.y, 0);
            Debug.Log(heroChangeTrans.rotation.eulerAngles.y);
            xRotation.eulerAngles = new Vector3(heroChangeTrans.rotation.eulerAngles.x, 0, 0);
        }
        // No yield follows this line, so the last two calls still run in this same step even
        // though the object is now inactive.
        this.gameObject.SetActive(false);
        
        Singleton<HeroChecker>.Instance.SetHeroRotAndMove(true, true, true);
        Singleton<HeroChecker>.Instance.heroCtrl.gameObject.SetActive(true);
    }


}
