/*
 * Registers this component once with the ChapterManager singleton; Awake and Start both call Init,
 * and the bIsInit flag turns the second call into a no-op.
 */
using UnityEngine;

public class ChapterItem : MonoBehaviour {
    private bool bIsInit;

    [SerializeField]
    private int index;

    [SerializeField]
    private string chapterName;
    [SerializeField]
    private string chapterInfo;

    private void Awake() {
        Init();
    }
    private void Start() {
        Init();
    }

    private void Init() {
        if (bIsInit) {
            return;
        }
        bIsInit = true;

        Singleton<ChapterManager>.Instance.AddChapterItem(this);
    }
}
