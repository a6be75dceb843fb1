/*
 * Shows a text once through TxMeshRotationRemove.SetActiveTextWithAlpha, placed at this transform
 * with the serialized font size and fade time. The text is shown either when the object is enabled
 * (bIsPlayOnAwake) or when a collider tagged "hero" or "Hero" enters (bIsPlayOnTrigger). Both
 * paths share playOnce, so only the first of them to run ever shows the text.
 */
using UnityEngine;

public class TxAlphaActive : MonoBehaviour
{
	[TextArea]
	[SerializeField]
	private string text;

	[SerializeField]
	private float fadeTime;

	[SerializeField]
	private bool bIsPlayOnAwake;

	[SerializeField]
	private bool bIsPlayOnTrigger;

	private bool playOnce;

	[SerializeField]
	private int fontSize = 10;

	private void Awake()
	{
		// Trigger mode needs a collider on this object. If one exists, it is made a trigger; if
		// not, trigger mode is turned off and an error is logged.
		if (bIsPlayOnTrigger)
		{
			if (gameObject.GetComponent<Collider>() != null)
			{
				gameObject.GetComponent<Collider>().isTrigger = true;
				return;
			}
			bIsPlayOnTrigger = false;
			Debug.LogError("Object Name : " + gameObject.name + " / Collider is NULL");
		}
	}

	/// <summary>
	/// Runs on every enable, but playOnce limits the display to the first one.
	/// </summary>
	private void OnEnable()
	{
		if (!playOnce && bIsPlayOnAwake)
		{
			Singleton<TxMeshRotationRemove>.Instance.SetActiveTextWithAlpha(transform, text, fontSize, fadeTime);
			playOnce = true;
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (!playOnce && bIsPlayOnTrigger && (col.tag.Equals("hero") || col.tag.Equals("Hero")))
		{
			Singleton<TxMeshRotationRemove>.Instance.SetActiveTextWithAlpha(transform, text, fontSize, fadeTime);
			playOnce = true;
		}
	}
}
