/*
 * On touch, requires chapter data on UserInfo. Without it, an error is logged and nothing changes.
 * With it, base.TouchEvent runs, the object's own collider is disabled, and the listed objects are
 * activated and then deactivated.
 */
using UnityEngine;

using System.Collections.Generic;

public class TouchActionWithItemListChecker : BaseEvent
{

	[SerializeField]
	private List<string> checkItemList = null;

	[SerializeField]
	private string checkChapter = string.Empty;

	[SerializeField]
	private string[] checkChapters = null;

	[SerializeField]
	private GameObject[] activeObjs = null;
	[SerializeField]
	private GameObject[] disableObjs = null;

	[SerializeField, TextArea]
	private string errorMsg = string.Empty;


	public override void OnDestroy()
	{
		base.OnDestroy();

		if(checkItemList != null && checkItemList.Count > 0)
		{
			checkItemList.Clear();
		}
		checkItemList = null;
		activeObjs = null;
		disableObjs = null;
	}

	public override void TouchEvent()
	{
		// Checked before base.TouchEvent, so a missing chapter list leaves the object fully
		// untouched.
		if(Singleton<UserInfo>.Instance.GetChapterDatas == null){
			Debug.LogError("ChapterData is NULL");
			return;
		}

		base.TouchEvent();

		// Disabling the own collider comes before the object toggles.
		if(GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = false;
		}
	

		if (activeObjs != null && activeObjs.Length > 0)
		{
			for (int i = 0; i < activeObjs.Length; i++)
			{
				if (activeObjs[i] != null)
				{
					activeObjs[i].SetActive(true);
				}
			}
		}

		if (disableObjs != null && disableObjs.Length > 0)
		{
			for (int i = 0; i < disableObjs.Length; i++)
			{
				if (disableObjs[i] != null)
				{
					disableObjs[i].SetActive(false);
				}
			}
		}
	}


}
