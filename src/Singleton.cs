using UnityEngine;

/// <summary>
/// One instance of T for the whole game, reached through Instance. Subclasses that override Awake
/// without calling the base never register, so Instance finds the object in the loaded scenes, and
/// is null when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
