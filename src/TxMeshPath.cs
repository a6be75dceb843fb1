using UnityEngine;

/// <summary>
/// The path a narration line's floating letters follow: the lead letter rides this curve.
/// </summary>
public class TxMeshPath : MonoBehaviour {

	public BezierCurve bezierCurve;
}
