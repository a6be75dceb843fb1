using UnityEngine;

/// <summary>
/// Sets the second-story flag as soon as this object starts.
/// </summary>
public class SetSecondStory : MonoBehaviour {

    // Start is called before the first frame update
    private void Start() {
        Singleton<UserInfo>.Instance.SetSecondStory();
    }
}
