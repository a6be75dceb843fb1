/*
 * Each time this object is enabled, it picks one of two serialized StoryActiveObjs sets and
 * applies it to the scene. The second set is used when the user's second-story flag is set, and
 * the first set otherwise. Applying a set activates or deactivates GameObjects, enables or
 * disables colliders, and enables animators and fires them. Before choosing, it asks EventMgr to
 * restore normal materials on events and hide the shared finger. Any array in a set may be null or
 * empty, and null entries are skipped. On destroy, both sets drop their array references.
 */
using UnityEngine;
public class EnableActiveObjsWithStoryCheck : MonoBehaviour
{
    [SerializeField]
    private StoryActiveObjs firstStoryObjs;
    [SerializeField]
    private StoryActiveObjs secondStoryObjs;
    /// <summary>
    /// Reassigned on every enable, so it always aliases whichever of the two serialized sets
    /// matches the flag at that moment.
    /// </summary>
    private StoryActiveObjs storyObjs;

    void OnEnable()
    {
        Singleton<EventMgr>.Instance.AllVisibleOffOutline();
        // The flag is read on each enable, so disabling and re-enabling after the flag changes
        // applies the other set.
        if (!Singleton<UserInfo>.Instance.GetSecondStoryFlag())
        {
            storyObjs = firstStoryObjs;
        }
        else
        {
            storyObjs = secondStoryObjs;
        }

        //활성화
        #region OnEnable

        #region activeObjs
        if (storyObjs.activeObjs != null && storyObjs.activeObjs.Length > 0)
        {
            // Activations run before the deactivation loops below, which matters when one object
            // or collider appears in both lists.
            for (int i = 0; i < storyObjs.activeObjs.Length; i++)
            {
                if (storyObjs.activeObjs[i] != null)
                {
                    storyObjs.activeObjs[i].SetActive(true);
                }
            }
        }
        #endregion
        #region activeCollider
        if (storyObjs.activeColliders != null && storyObjs.activeColliders.Length > 0)
        {
            for (int i = 0; i < storyObjs.activeColliders.Length; i++)
            {
                if (storyObjs.activeColliders[i] != null)
                {
                    storyObjs.activeColliders[i].enabled = true;
                }
            }
        }
        #endregion
        #region disableCollider
        // Runs after activeColliders, so a collider listed in both arrays ends up disabled.
        if (storyObjs.disableColliders != null && storyObjs.disableColliders.Length > 0)
        {
            for (int i = 0; i < storyObjs.disableColliders.Length; i++)
            {
                if (storyObjs.disableColliders[i] != null)
                {
                    storyObjs.disableColliders[i].enabled = false;
                }
            }
        }
        #endregion
        #region disableObjs
        // Runs after activeObjs, so an object listed in both arrays ends up inactive.
        if (storyObjs.disableObjs != null && storyObjs.disableObjs.Length > 0)
        {
            for (int i = 0; i < storyObjs.disableObjs.Length; i++)
            {
                if (storyObjs.disableObjs[i] != null)
                {
                    storyObjs.disableObjs[i].SetActive(false);
                }
            }
        }
        #endregion
        #region activeAnimator
        if (storyObjs.activeAnimators != null && storyObjs.activeAnimators.Length > 0)
        {
            for (int i = 0; i < storyObjs.activeAnimators.Length; i++)
            {
                if (storyObjs.activeAnimators[i] != null)
                {
                    // The animator is enabled even when its controller has no Action parameter;
                    // only the trigger depends on the search below.
                    storyObjs.activeAnimators[i].enabled = true;
                    if (storyObjs.activeAnimators[i].parameterCount > 0)
                    {
                        for (int j = 0; j < storyObjs.activeAnimators[i].parameterCount; j++)
                        {
                            // The parameter list is searched first so the trigger is set only on
                            // controllers that declare Action. For example, with parameters Speed,
                            // Action, Idle it checks two names, fires once and stops.
                            if (storyObjs.activeAnimators[i].parameters[j].name.Equals("Action"))
                            {
                                storyObjs.activeAnimators[i].SetTrigger("Action");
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
    void OnDestroy()
    {
        // Only the sets' array references are cleared; the GameObjects, colliders and animators
        // themselves keep whatever state was applied.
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
