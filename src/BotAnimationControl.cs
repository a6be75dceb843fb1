/*
 * Fires the Animator's Open or Close trigger, resetting both first so an earlier pending trigger
 * cannot fire after the newer request.
 */
using UnityEngine;

public class BotAnimationControl : MonoBehaviour
{
	public Animator anim;

	public void Close()
	{
		anim.ResetTrigger ("Open");
		anim.ResetTrigger ("Close");
		anim.SetTrigger ("Close");
	}

	public void Open()
	{
		anim.ResetTrigger ("Close");
		anim.ResetTrigger ("Open");
		anim.SetTrigger ("Open");
	}

	void Start ()
	{
		if(!anim)
		{
			anim = GetComponent<Animator> ();
		}
	}
	
	void Update ()
	{
		
	}
}
