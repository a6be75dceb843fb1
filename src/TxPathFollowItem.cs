using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// One letter of the floating text on its way along a TxMeshPath. The root letter rides the
/// path's curve over pathPlayTime; every other letter eases toward its parent letter at
/// followSpeed, so the text trails along the path. With alpha, each letter fades out over the
/// same time and is hidden at the end.
/// </summary>
public class TxPathFollowItem : MonoBehaviour {

	public bool bIsRoot = false;
	public TxPathFollowItem childTr;
	public TxPathFollowItem parentTr;
	public TxMeshPath PathObj;
	public float pathPlayTime = 2f;
	public float followSpeed = 5f;

	public void PlayPathFollow(TxMeshPath path, bool bAlpha)
	{
		PathObj = path;
		StartCoroutine (PathFollow (bAlpha));
		// The call runs down the chain as far as the letters of the current text are active.
		if (childTr != null && childTr.gameObject.activeSelf) {
			childTr.PlayPathFollow (path, bAlpha);
		}
	}

	IEnumerator PathFollow(bool bAlpha)
	{
		TextMeshPro tm = GetComponent<TextMeshPro> ();
		float EndTime = Time.time + pathPlayTime;

		while (true) {
			float clampVal = 1 - Mathf.Clamp ((EndTime - Time.time) / pathPlayTime, 0, 1);
			if (bIsRoot) {
				transform.position = PathObj.bezierCurve.GetPointAt (clampVal);
			} else {
				transform.position = Vector3.Lerp (transform.position, parentTr.transform.position, Time.deltaTime * followSpeed);
			}
			if (bAlpha) {
				tm.alpha = 1 - clampVal;
			}

			if (EndTime < Time.time)
				break;
			yield return null;
		}
		if (bAlpha) {
			gameObject.SetActive (false);
		}
	}
}
