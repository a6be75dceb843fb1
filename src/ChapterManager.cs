/*
 * Holds the scene's chapter objects and the ChapterItem components registered with it. Init runs
 * once, from Start, and activates the first entry of listChapterObjs whose name matches UserInfo's
 * NextChapterObjName. GameFailed deactivates every non-null entry, and AddChapterItem collects
 * registrations.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterManager : Singleton<ChapterManager> {
    private bool bIsInit;

    private List<ChapterItem> listChapter;

    [SerializeField]
    private List<GameObject> listChapterObjs;

    public void Dummy() {

    }

    protected override void Awake() {
    }

    private void Start() {
        Init();
    }

    public override void Init() {
        if (bIsInit) {
            return;
        }
        bIsInit = true;


        // With no name stored, nothing is activated; the loop stops at the first match, so with
        // duplicate names only the earliest object is turned on.
        if (!string.IsNullOrEmpty(Singleton<UserInfo>.Instance.NextChapterObjName)) {
            for (int i = 0; i < listChapterObjs.Count; i++) {
                Debug.LogError(Singleton<UserInfo>.Instance.NextChapterObjName + " / " + listChapterObjs[i].name);
                Debug.LogError(listChapterObjs[i].name.Equals(Singleton<UserInfo>.Instance.NextChapterObjName));
                if (listChapterObjs[i].name.Equals(Singleton<UserInfo>.Instance.NextChapterObjName)) {

                    Debug.LogError(Singleton<UserInfo>.Instance.NextChapterObjName);
                    listChapterObjs[i].SetActive(true);
                    break;
                }
            }
        }



    }

    /// <summary>
    /// The list is created on the first call rather than in Init, and an item already present is
    /// not added a second time.
    /// </summary>
    public void AddChapterItem(ChapterItem ci) {
        if (listChapter == null) {
            listChapter = new List<ChapterItem>();
        }

        if (!listChapter.Contains(ci)) {
            listChapter.Add(ci);
        }
    }

    public void GameFailed() {
        Debug.Log("### Game Failed ###");

        if (listChapterObjs == null) {
            return;
        }


        for (int i = 0; i < listChapterObjs.Count; i++) {
            if (listChapterObjs[i] != null) {
                listChapterObjs[i].SetActive(false);
            }
        }
    }
}
