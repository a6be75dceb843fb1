using UnityEngine;

/// <summary>
/// Base of the popup windows. A window sits hidden in the scene until opened, so instance finds it
/// while it is inactive too. OpenWindow shows it and keeps the result delegate; CloseWindow hides
/// it and hands the delegate the confirm flag.
/// </summary>
public class Singleton_PrefabUI<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T window;

    private ResultDelegate resultDel;

    public static T instance
    {
        get
        {
            if (window == null)
            {
                window = FindObjectOfType<T>(true);
            }
            return window;
        }
    }

    protected virtual void Awake()
    {
        if (window == null)
        {
            window = this as T;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void OpenWindow(ResultDelegate resultDel = null)
    {
        this.resultDel = resultDel;
        gameObject.SetActive(true);
    }

    public virtual void CloseWindow(bool bConfirm = true)
    {
        gameObject.SetActive(false);

        // Cleared before the call, so a delegate that opens the window again keeps its own.
        ResultDelegate del = resultDel;
        resultDel = null;
        if (del != null)
        {
            del(bConfirm);
        }
    }
}
