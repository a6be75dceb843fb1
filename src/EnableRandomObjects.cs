/*
 * On enable, activates one randomly chosen object from each RndObjs group. Other objects in the
 * group are left as they are, and destroy clears the group list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableRandomObjects : MonoBehaviour
{
    public List<RndObjs> randomObjects = new List<RndObjs>();
    private void OnEnable()
    {
        if(randomObjects != null && randomObjects.Count > 0)
        {
            for(int i = 0; i < randomObjects.Count; i++)
            {
                if(randomObjects[i] != null)
                {
                    // The int overload of Random.Range excludes its upper bound, so a group of 3
                    // yields index 0, 1 or 2.
                    int index = Random.Range(0, randomObjects[i].rndObjs.Count);
                    Debug.LogError(index);
                    // Earlier picks are not deactivated, so repeated enables can leave several
                    // objects of one group active.
                    randomObjects[i].rndObjs[index].SetActive(true);
                }
            }
        }
    }
    void OnDestroy()
    {
        if(randomObjects != null && randomObjects.Count > 0)
        {
            for(int i = 0; i < randomObjects.Count; i++)
            {
                if(randomObjects[i] != null)
                {
                    randomObjects[i] = null;
                }
            }
            randomObjects.Clear();
            randomObjects = null;
        }
    }
}
/// <summary>
/// A group of candidate objects, of which one is activated per enable.
/// </summary>
[System.Serializable]
public class RndObjs
{
    public List<GameObject> rndObjs = new List<GameObject>();
}
