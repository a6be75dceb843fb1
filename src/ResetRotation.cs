/*
 * Captures the local and world rotation at Start. ReSetRotation(true) restores the local rotation
 * and false restores the world rotation.
 */
using UnityEngine;

public class ResetRotation : MonoBehaviour
{

		Quaternion originRot;
		Quaternion localOriginRot;

		// Use this for initialization
		void Start ()
		{
				localOriginRot = transform.localRotation;
				// The world rotation is absolute, so restoring it ignores any change in the
				// parent's rotation since Start.
				originRot = transform.rotation;
		}

		public void ReSetRotation (bool bLocal)
		{
				if (bLocal) {
						ResetRotationWithLocalTransform ();
				} else {
						ResetRotationWithWorldTransform ();
				}
		}

		void ResetRotationWithLocalTransform ()
		{
				transform.localRotation = localOriginRot;
		}

		void ResetRotationWithWorldTransform ()
		{
				transform.rotation = originRot;
		}
}
