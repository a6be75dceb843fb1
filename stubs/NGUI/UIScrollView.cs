// Stand-in for NGUI's UIScrollView, UICenterOnChild, SpringPanel and UISpriteAnimation: a scroll
// that the player settles on a child reports it and tells its listeners; a sprite animation
// steps its sprite's frames on real time.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onStoppedMoving;
    public UICenterOnChild centerOnChild;
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    private void OnEnable()
    {
        UIScrollView scrollView = GetComponent<UIScrollView>();
        if (scrollView != null)
            scrollView.centerOnChild = this;
    }

    /// <summary>Settles the scroll on the child, as the end of the player's drag does.</summary>
    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        UIScrollView scrollView = GetComponent<UIScrollView>();
        if (scrollView != null && scrollView.onStoppedMoving != null)
            scrollView.onStoppedMoving();
    }
}

public class SpringPanel : MonoBehaviour
{
}

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public int frameCount = 1;
    public bool loop = true;

    private float startTime;

    public bool isPlaying
    {
        get { return enabled && gameObject.activeInHierarchy && (loop || Frame() < frameCount); }
    }

    private void OnEnable()
    {
        ResetToBeginning();
    }

    public void ResetToBeginning()
    {
        startTime = RealTime.time;
    }

    private int Frame()
    {
        return Mathf.FloorToInt((RealTime.time - startTime) * framesPerSecond);
    }

    private void Update()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && isPlaying)
            sprite.spriteName = namePrefix + (Frame() % frameCount);
    }
}
