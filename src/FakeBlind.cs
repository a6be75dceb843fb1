using UnityEngine;

/// <summary>
/// Fake blindness: a cover over the screen that the story puts on and takes off.
/// </summary>
public class FakeBlind : MonoBehaviour
{
    [SerializeField]
    private GameObject blindCover;

    public void SetFakeBlind(bool b)
    {
        blindCover.SetActive(b);
    }

    public void ReSetFakeBlind()
    {
        SetFakeBlind(false);
    }
}
