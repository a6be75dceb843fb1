/*
 * Init sets bIsInit on its first call; Awake and Start both call it, and any later call returns
 * early.
 */
using UnityEngine;

public class StoryStateManager : Singleton<StoryStateManager> {
    private bool bIsInit;

    protected override void Awake() {
        Init();
    }

    private void Start() {
        Init();
    }

    public override void Init() {
        if (bIsInit) return;
        bIsInit = true;
    }
}
