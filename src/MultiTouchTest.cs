using UnityEngine;

public class MultiTouchTest : MonoBehaviour
{
	public UILabel lb;

	// Use this for initialization
	void Start ()
	{
		// Multi-touch must be enabled for touchCount to report more than one finger.
		Input.multiTouchEnabled = true;
	}

	// Update is called once per frame
	void Update ()
	{
	
		// Logs and shows the live finger count only while at least one finger is down.
		if (Input.touchCount > 0) {

			Debug.Log (Input.touchCount);

			if(lb != null)
			{
				lb.text = Input.touchCount.ToString();
			}

		}
	}
}
