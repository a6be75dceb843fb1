/*
 * Tracks an ordered set of colliders that must all be hit; once every one has been, it sets the
 * TimeChecker flag and switches two object groups. Start wraps each collider in a TriggerChecker
 * and disables all but the first. A collision with a listed collider marks it hit and enables the
 * next one, so the colliders open one by one. A trigger entry marks a collider hit without opening
 * the next, and is ignored while the second-story flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a collider with whether it has been hit; nothing here clears the flag once it is set.
/// </summary>
[System.Serializable]
public class TriggerChecker
{
    public Collider col;
    public bool bIsHit;
}

public class ObjectTriggerChecker : MonoBehaviour {
    
    [SerializeField]
    List<Collider> listCol;

    [SerializeField]
    List<TriggerChecker> listTriggerChecker;

    [SerializeField]
    GameObject[] activeObjects;
    [SerializeField]
    GameObject[] disableObjects;

    private void Start()
    {
        if (listCol == null || listCol.Count <= 0)
        {
            return;
        }

        // Rebuilt at Start from listCol, replacing any inspector contents; with an empty or
        // missing listCol it is not built and both handlers return early.
        listTriggerChecker = new List<TriggerChecker>(); 

        for (int i = 0; i < listCol.Count; i++)
        {
            TriggerChecker checker = new TriggerChecker();
            checker.col = listCol[i];
            checker.bIsHit = false;

            // Example with three colliders A, B and C: only A starts enabled; hitting A enables B,
            // hitting B enables C, and hitting C completes the set.
            if(i != 0)
            {
                if (checker != null)
                {
                    checker.col.enabled = false;
                }
            }

            listTriggerChecker.Add(checker);
        }
    }

    private void OnDestroy()
    {
        if (listCol != null && listCol.Count > 0)
        {
            for(int i = 0; i < listCol.Count; i++)
            {
                if(listCol[i] != null)
                {
                    listCol[i] = null;
                }
            }
            listCol.Clear();
        }

        listCol = null;

        if (listTriggerChecker != null && listTriggerChecker.Count > 0)
        {
            for (int i = 0; i < listTriggerChecker.Count; i++)
            {
                if (listTriggerChecker[i] != null)
                {
                    listTriggerChecker[i] = null;
                }
            }
            listTriggerChecker.Clear();
        }

        listTriggerChecker = null;

        activeObjects = null;
        disableObjects = null;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (listCol == null || listCol.Count <= 0)
        {
            Debug.LogError("list null");
            return;
        }

        if (!listCol.Contains(c.collider))
        {
            Debug.LogError("list Contains NO");
            return;
        }

        bool bAllHit = true;

        Debug.Log("OnCollisionEnter / " + c.collider.gameObject);

        for (int i = 0; i < listTriggerChecker.Count; i++)
        {
            if (listTriggerChecker[i].col.Equals(c.collider))
            {
                listTriggerChecker[i].bIsHit = true;
                // The last collider has no successor, so only its flag is set.
                if (i + 1 < listTriggerChecker.Count)
                {
                    listTriggerChecker[i + 1].col.enabled = true;
                }
                break;
            }
        }

        // Every flag is checked, so completion needs all entries hit.
        for (int i = 0; i < listTriggerChecker.Count; i++)
        {
            if (!listTriggerChecker[i].bIsHit)
            {
                bAllHit = false;
            }
        }

        // Flags stay set, so once the set is complete, every later matching collision repeats
        // these actions.
        if (bAllHit)
        {
            Singleton<TimeChecker>.Instance.bIsChecker = true;

            if (activeObjects != null && activeObjects.Length > 0)
            {
                for (int i = 0; i < activeObjects.Length; i++)
                {
                    if (activeObjects[i] != null)
                    {
                        activeObjects[i].SetActive(true);
                    }
                }
            }

            if (disableObjects != null && disableObjects.Length > 0)
            {
                for (int i = 0; i < disableObjects.Length; i++)
                {
                    if (disableObjects[i] != null)
                    {
                        disableObjects[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            return;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (listCol == null || listCol.Count <= 0)
        {
            return;
        }

        Debug.Log("OnTriggerEnter / " + listCol.Contains(col) + " / " + listCol[0].name);

        if (!listCol.Contains(col))
        {
            return;
        }
        
        // While this flag is set, listed triggers are not counted at all.
        if(Singleton<UserInfo>.Instance.GetSecondStoryFlag())
        {
            return;
        }

        bool bAllHit = true;
        for (int i = 0; i < listTriggerChecker.Count; i++)
        {
            // Unlike the collision handler, this does not enable the next collider, so progress
            // through triggers only counts colliders that are already enabled.
            if (listTriggerChecker[i].col.Equals(col))
            {
                listTriggerChecker[i].bIsHit = true;
                break;
            }
        }

        for (int i = 0; i < listTriggerChecker.Count; i++)
        {
            if (!listTriggerChecker[i].bIsHit)
            {
                bAllHit = false;
            }
        }

        if (bAllHit)
        {
            Singleton<TimeChecker>.Instance.bIsChecker = true;

            if (activeObjects != null && activeObjects.Length > 0)
            {
                for (int i = 0; i < activeObjects.Length; i++)
                {
                    if (activeObjects[i] != null)
                    {
                        activeObjects[i].SetActive(true);
                    }
                }
            }

            if (disableObjects != null && disableObjects.Length > 0)
            {
                for (int i = 0; i < disableObjects.Length; i++)
                {
                    if (disableObjects[i] != null)
                    {
                        disableObjects[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            return;
        }
    }
}
