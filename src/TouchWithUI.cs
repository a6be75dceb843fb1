/*
 * Handles background taps: clicks are ignored for the first second, then one click activates every
 * non-null object in activeObjs, clears the touch flag and deactivates this GameObject.
 */
using UnityEngine;
using System.Collections;

public class TouchWithUI : MonoBehaviour {
    [SerializeField]
    GameObject[] activeObjs;
    /// <summary>
    /// Public, so other code can also arm or disarm the click; it starts false until the one-second
    /// wait in Start ends.
    /// </summary>
    public bool bisTouched;

    IEnumerator Start()
    {
        yield return YieldInstructionCache.WaitForSeconds(1f);
        bisTouched = true;
    }
    public void OnClickBackGroung()
    {
        if(!bisTouched)
            return;

        if(activeObjs != null && activeObjs.Length > 0)
        {
            for(int i=0; i<activeObjs.Length; i++)
            {
                if(activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        bisTouched = false;
        gameObject.SetActive(false);
    }
}
