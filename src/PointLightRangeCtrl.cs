/*
 * Starting at Start, moves the point light's range from its initial value to targetRange over
 * about two seconds.
 */
using UnityEngine;
using System.Collections;

public class PointLightRangeCtrl : MonoBehaviour {
    [SerializeField]
    Light pointLight;

    [SerializeField]
    float targetRange;
    	
	IEnumerator Start () {
        float originRange = pointLight.range;
        float t = 0f;
        while (true)
        {
            // t grows by half the frame time, so it reaches 1 after about two seconds, where Lerp
            // returns targetRange.
            t += Time.deltaTime / 2f;
            pointLight.range = Mathf.Lerp(originRange, targetRange, t);
            if(t >=1f)
            {
                break;
            }
            yield return null;
        }
        yield return null;

	}
}
