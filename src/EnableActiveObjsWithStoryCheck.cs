using UnityEngine;
/// <summary>
/// Applies one of two serialized object sets each time this component is enabled, choosing the set
/// by the second-story flag.
/// </summary>
public class EnableActiveObjsWithStoryCheck : MonoBehaviour
{
    [SerializeField]
    private StoryActiveObjs firstStoryObjs;
    [SerializeField]
    private StoryActiveObjs secondStoryObjs;
    private StoryActiveObjs temp;

    void OnEnable()
    {
        // Outlines are reset before any objects switch, so nothing from an earlier event stays
        // highlighted.
        Singleton<EventMgr>.Instance.AllVisibleOffOutline();
        // The flag being false selects the first set, and true selects the second.
        if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
        {
            temp = firstStoryObjs;
        }
        else
        {
            temp = secondStoryObjs;
        }

        //활성화
        #region OnEnable

        #region activeObjs
        if (temp.activeObjs != null && temp.activeObjs.Length > 0)
        {
            // Empty entries in the arrays are skipped, so gaps in the inspector lists are allowed.
            for (int i = 0; i < temp.activeObjs.Length; i++)
            {
                if (temp.activeObjs[i] != null)
                {
                    temp.activeObjs[i].SetActive(true);
                }
            }
        }
        #endregion
        #region activeCollider
        if (temp.activeColliders != null && temp.activeColliders.Length > 0)
        {
            for (int i = 0; i < temp.activeColliders.Length; i++)
            {
                if (temp.activeColliders[i] != null)
                {
                    temp.activeColliders[i].enabled = true;
                }
            }
        }
        #endregion
        #region disableCollider
        // Colliders are disabled after others are enabled, so a collider listed in both ends up
        // disabled.
        if (temp.disableColliders != null && temp.disableColliders.Length > 0)
        {
            for (int i = 0; i < temp.disableColliders.Length; i++)
            {
                if (temp.disableColliders[i] != null)
                {
                    temp.disableColliders[i].enabled = false;
                }
            }
        }
        #endregion
        #region disableObjs
        // Objects are disabled after activeObjs, so an object listed in both ends up inactive.
        if (temp.disableObjs != null && temp.disableObjs.Length > 0)
        {
            for (int i = 0; i < temp.disableObjs.Length; i++)
            {
                if (temp.disableObjs[i] != null)
                {
                    temp.disableObjs[i].SetActive(false);
                }
            }
        }
        #endregion
        #region activeAnimator
        if (temp.activeAnimators != null && temp.activeAnimators.Length > 0)
        {
            for (int i = 0; i < temp.activeAnimators.Length; i++)
            {
                if (temp.activeAnimators[i] != null)
                {
                    temp.activeAnimators[i].enabled = true;
                    // The Action trigger is set only when the animator declares a parameter with
                    // that exact name.
                    if (temp.activeAnimators[i].parameterCount > 0)
                    {
                        for (int j = 0; j < temp.activeAnimators[i].parameterCount; j++)
                        {
                            if (temp.activeAnimators[i].parameters[j].name.Equals("Action"))
                            {
                                temp.activeAnimators[i].SetTrigger("Action");
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #endregion
    }
    /// <summary>
    /// Nulling the arrays drops scene references once the component goes away.
    /// </summary>
    void OnDestroy()
    {
        firstStoryObjs.activeAnimators = null;
        firstStoryObjs.activeColliders = null;
        firstStoryObjs.activeObjs = null;
        firstStoryObjs.disableColliders = null;
        firstStoryObjs.disableObjs = null;

        secondStoryObjs.activeAnimators = null;
        secondStoryObjs.activeColliders = null;
        secondStoryObjs.activeObjs = null;
        secondStoryObjs.disableColliders = null;
        secondStoryObjs.disableObjs = null;
    }
}
