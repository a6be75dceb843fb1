/*
 * Watches a group of story event children and launches the scene-based events they trigger. Once
 * its first child is inactive and every child counted at Start is inactive, it deactivates itself
 * and messages the StroySoundChildActiveCheck above it. Each event method reads SoundPlayWithDelay
 * settings from the given object, stores that object in eObj, publishes the settings to
 * MainManager and loads a scene. FindEnded and TrapEnded later read eObj and saveScene, so each
 * must follow its matching event call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StroySoundCheck : MonoBehaviour {
    /// <summary>
    /// Number of children at Start; children added later are not checked.
    /// </summary>
    int childCount;
    public GameObject eObj;

    string saveScene; // 이벤트 트리거 exit의 장면 언로드를 위해 

    private void Start() {
        childCount = transform.childCount;
    }

    private void Update() {
        // While the first child is still active, the scan is skipped for that frame.
        if (transform.childCount > 0 && transform.GetChild(0).gameObject.activeSelf) {
            return;
        }

        bool allInactive = true;
        // With no children, the scan finds nothing active, so the object deactivates on its first
        // Update.
        for (int i = 0; i < childCount; i++) {
            if (transform.GetChild(i).gameObject.activeSelf) { // childCount가 1개 이상이거나 해당 이벤트가 아직 끝나지 않았으면
                allInactive = false;
                break;
            }
        }
        if (allInactive) {

            // The last sibling under the parent sends AllVisibleOff, which makes a
            // StroySoundChildActiveCheck ancestor deactivate itself. Any other sibling sends
            // ChildActiveCheck, which lowers that ancestor's count by one.
            if( transform.parent.GetChild(transform.parent.childCount -1) == this.transform) {                
                    this.gameObject.SetActive(false);
                    SendMessageUpwards("AllVisibleOff");
            }
            else {
                this.gameObject.SetActive(false);
                SendMessageUpwards("ChildActiveCheck");
            }
        }
    }

    void OnEnable() {        
        // Each enable raises the ancestor's count through ChildActiveAdd, which the
        // ChildActiveCheck sent on finishing later offsets.
        SendMessageUpwards("ChildActiveAdd");
    }

    // Battle
    public void BattleEvent(GameObject obj) {
        // Copies the battle settings from obj's SoundPlayWithDelay into MainManager: the success
        // clip becomes BattleStartSound, the failed clip becomes MonsterResurrect, and the scene
        // after the battle is fixed to EndingScene.
        Debug.Log("Battle");
        SoundPlayWithDelay sd = obj.GetComponent<SoundPlayWithDelay>();


        Singleton<MainManager>.Instance.BattleIndex = obj.GetComponent<SoundPlayWithDelay>().BattleIndex;
        Singleton<MainManager>.Instance.BattleStartSound = sd.FindSuccessAudioClip;
        Singleton<MainManager>.Instance.MonsterResurrect = sd.FindFailedAudioClip;

        Singleton<MainManager>.Instance.BattleMonsterResurrect = sd.BattleResurrect; // battle 몹 부활 유무
        Singleton<MainManager>.Instance.BattleMonsterResurrectCount = sd.BattleResurrectCount; // battle 몹 부활 횟수
        Singleton<MainManager>.Instance.BattleMonsterGestureIndex = sd.BattleResurrectGestureIndex;
        Singleton<MainManager>.Instance.BattleEndedNextSceneName = "EndingScene";

        // Loads BattleScene asynchronously in the default single mode, which replaces the loaded
        // scenes; eObj is stored only afterwards.
        SceneManager.LoadSceneAsync("BattleScene"); // BattleScene 로드

        eObj = obj;
    }
    public void BattleEndedEvent() {
        Debug.LogError("BattleEnded Event");
        eObj = null;
    }
    // FindEvent

    public void FindEvent(GameObject obj) {
        // Registers this object with FindEnded as the reply message, records the current scene as
        // both the send and return scene, and keeps ChangeSceneName in saveScene for the later
        // unload.
        Debug.Log("FindEvent#####");
        SoundPlayWithDelay sd = obj.GetComponent<SoundPlayWithDelay>();
        eObj = obj;
        Singleton<MainManager>.Instance.SendMessageObj = this.gameObject;
        Singleton<MainManager>.Instance.SendMessageEventStr = "FindEnded";
        Singleton<MainManager>.Instance.SendSceneName = this.gameObject.scene.name;
        Singleton<MainManager>.Instance.ReturnToSceneName = this.gameObject.scene.name;
        //씬 로드전에 이전 씬 이름 정의
        Debug.Log(Singleton<MainManager>.Instance.ReturnToSceneName);
        saveScene = sd.ChangeSceneName;

        if (sd.FindSuccessAudioClip != null) {
            Singleton<MainManager>.Instance.FindSuccessAudioClip = sd.FindSuccessAudioClip;
        }
        else {
            Singleton<MainManager>.Instance.FindSuccessAudioClip = null;
        }
        if (sd.FindFailedAudioClip != null) {
            Singleton<MainManager>.Instance.FindFailedAudioClip = sd.FindFailedAudioClip;
        }
        else {
            Singleton<MainManager>.Instance.FindFailedAudioClip = null;
        }
        if (sd.FindEndedAudioClip != null) {
            Singleton<MainManager>.Instance.FindEndedAudioClip = sd.FindEndedAudioClip;
        }
        else {
            Singleton<MainManager>.Instance.FindEndedAudioClip = null;
        }
        Singleton<MainManager>.Instance.SceneLoad(sd.ChangeSceneName,"Story_2",LoadSceneMode.Additive);
    }

    public void FindEnded() {
        // Needs eObj from FindEvent. Tells eObj's SoundPlayWithDelay that the event ended, clears
        // the three clips, then unloads the saved scene and drops its dicSceneObjVisible entry
        // before clearing saveScene.
        Debug.Log("FindEnded Event#####");
        if (eObj.GetComponent<SoundPlayWithDelay>() != null) {
            eObj.GetComponent<SoundPlayWithDelay>().EventEnded();            
        }        
        Singleton<MainManager>.Instance.FindSuccessAudioClip = null;
        Singleton<MainManager>.Instance.FindFailedAudioClip = null;
        Singleton<MainManager>.Instance.FindEndedAudioClip = null;

        SceneManager.UnloadSceneAsync(saveScene);
        Singleton<MainManager>.Instance.dicSceneObjVisible.Remove(saveScene);
        saveScene = string.Empty;
        eObj = null;
    }

    public void TrapEvent(GameObject obj) {
        // Same setup as FindEvent, without the audio clips and with TrapEnded as the reply
        // message.
        Debug.Log("TrapEvent");
        SoundPlayWithDelay sd = obj.GetComponent<SoundPlayWithDelay>();
        eObj = obj;
        Singleton<MainManager>.Instance.SendMessageObj = this.gameObject;
        Singleton<MainManager>.Instance.SendMessageEventStr = "TrapEnded";
        Singleton<MainManager>.Instance.SendSceneName = this.gameObject.scene.name;
        Singleton<MainManager>.Instance.ReturnToSceneName = this.gameObject.scene.name;
        //씬 로드전에 이전 씬 이름 정의
        Debug.Log(Singleton<MainManager>.Instance.ReturnToSceneName);
        saveScene = sd.ChangeSceneName;
        Singleton<MainManager>.Instance.SceneLoad(sd.ChangeSceneName, "Story_2", LoadSceneMode.Additive);
    }

    public void TrapEnded() {
        // Needs eObj from TrapEvent and mirrors FindEnded, except that no clips are cleared.
        Debug.Log("TrapEnded Event#####");
        if (eObj.GetComponent<SoundPlayWithDelay>() != null) {
            eObj.GetComponent<SoundPlayWithDelay>().EventEnded();
        }
        eObj = null;      
        SceneManager.UnloadSceneAsync(saveScene);
        Singleton<MainManager>.Instance.dicSceneObjVisible.Remove(saveScene);
        saveScene = string.Empty;
    }

    public void MicEvent(GameObject obj) {
        Debug.Log(obj.name);
    }

    IEnumerator DustDisabled(UISpriteAnimation ani) {
        // Polls each frame until the animation stops playing, then deactivates its object.
        Debug.Log(ani.gameObject.activeSelf);
        while (ani.isPlaying) {
            if (!ani.isPlaying) {
                ani.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
        ani.gameObject.SetActive(false);
        ani = null;
    }

    public void DrawingEvent(GameObject obj) {
        // Sets HeroChecker's drawing flag, passes it to SetDrawMode, and waits in a coroutine for
        // the flag to go false.
        Debug.Log("DrawingEvent : " + obj.name);

        Singleton<HeroChecker>.Instance.bIsDrawingMode = true;
        Singleton<HeroChecker>.Instance.SetDrawMode(Singleton<HeroChecker>.Instance.bIsDrawingMode);
        StartCoroutine(DrawingEventCoroutine(obj));
    }
    IEnumerator DrawingEventCoroutine(GameObject resultObj) {
        // Checked once per frame; when the flag is cleared, resultObj's SoundPlayWithDelay, if
        // present, is told the event ended.
        while (Singleton<HeroChecker>.Instance.bIsDrawingMode) {
            yield return null;
        }

        if (resultObj.GetComponent<SoundPlayWithDelay>() != null) {
            resultObj.GetComponent<SoundPlayWithDelay>().EventEnded();
        }
    }

}
