/*
 * Places the hero at this object's position on start, unless checkObject is active or any non-null
 * entry of checkObjects is active. Only activeSelf is read, so an object switched on under an
 * inactive parent still counts as active.
 */
using UnityEngine;

public class HeroPosWithActiveChecker : MonoBehaviour
{
    [SerializeField] private HeroController hero;
    [SerializeField] private GameObject checkObject;
    [SerializeField] private GameObject[] checkObjects;

    // Start is called before the first frame update
    void Start()
    {
        // checkObject is read without a null test, so it must be assigned.
        if (checkObject.activeSelf != true)
        {
            if (checkObjects != null && checkObjects.Length > 0)
            {
                bool bIsAnyActive = false;
                
                for (int i = 0; i < checkObjects.Length; i++)
                {
                    if (checkObjects[i] != null && checkObjects[i].activeSelf)
                    {
                        bIsAnyActive = true;
                    }
                }

                if (bIsAnyActive)
                {
                    return;
                }
                else
                {
                    hero.transform.position = transform.position;
                }
            }
            else
            {
                hero.transform.position = transform.position;
            }
            
        }
    }
}
