/*
 * At Start, opens an ending popup chosen by endingFlag: episode3 opens PopupUI3Ending, any other
 * non-empty value is passed to PopUpUIending, and null or empty opens nothing.
 */
using UnityEngine;

public class OpenEndingPopUp : MonoBehaviour {

    [SerializeField]
    string endingFlag;

	// Use this for initialization
	void Start () {
	    if(!string.IsNullOrEmpty(endingFlag))
        {
            if (endingFlag.Equals("episode3"))
            {
                Singleton_PrefabUI<PopupUI3Ending>.instance.OpenWindow(null);
            }
            else
            {
                Singleton_PrefabUI<PopUpUIending>.instance.OpenWindow(endingFlag);
            }
        }
	}	
}
