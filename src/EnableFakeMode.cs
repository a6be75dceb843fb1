/*
 * On enable, either sets the FakeBlind or resets it, depending on bisFaked. It then activates
 * every object in activeObjs and deactivates every object in disableObjs, and destroy drops all
 * references.
 */
using UnityEngine;
public class EnableFakeMode : MonoBehaviour
{
    public bool bisFaked;
    public FakeBlind fakeBlind;
    public GameObject[] activeObjs;
    public GameObject[] disableObjs;

    void OnEnable()
    {
        if (bisFaked)
            fakeBlind.SetFakeBlind(true);
        else
            fakeBlind.ReSetFakeBlind();
        if (activeObjs != null && activeObjs.Length > 0)
        {
            foreach (var item in activeObjs)
            {
                item.SetActive(true);
            }
        }
        // Runs after the activation loop, so an object listed in both arrays ends up inactive.
        if (disableObjs != null && disableObjs.Length > 0)
        {
            foreach (var item in disableObjs)
            {
                item.SetActive(false);
            }
        }
    }
    void OnDestroy()
    {

        fakeBlind = null;
        activeObjs = null;
        disableObjs = null;
    }
}
