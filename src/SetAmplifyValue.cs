/*
 * On each enable, this sets the assigned color effect's blend amount to targetValue, if an effect
 * is set.
 */
using UnityEngine;

public class SetAmplifyValue : MonoBehaviour
{
		[SerializeField]
		private AmplifyColorEffect postEffect;
	
		[SerializeField]
		private float targetValue;
	
		void OnEnable ()
		{
				if (postEffect != null) {
						postEffect.BlendAmount = targetValue;
				}
		}
}
