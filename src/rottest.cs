/*
 * Each frame, rotates the object by rotAngle degrees per second around its own axes.
 */
using UnityEngine;

public class rottest : MonoBehaviour
{
		[SerializeField]
		private Vector3 rotAngle;
	
		void Update ()
		{
				transform.Rotate (rotAngle * Time.deltaTime);
		}
}
