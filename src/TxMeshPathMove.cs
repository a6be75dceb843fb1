/*
 * Moves this object along a Bezier curve over three seconds each time Space is pressed, and keeps
 * its facing matched to a target if one is set. Start caches the curve's anchor points and the
 * Rigidbody. Update aligns forward to the target every frame and starts PathFollow, which maps
 * elapsed time to a 0 to 1 curve parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TxMeshPathMove : MonoBehaviour {
    [SerializeField]
    private Transform target;
    public BezierCurve bezierCurve;
    private BezierPoint[] paths;

    public bool bIsMove;

    private float distance;
    private float reachDistance = 0.2f;
    private int currentPath = 0;
    public float speed = 0;

    private Rigidbody rig;

    private void Start() {
        paths = bezierCurve != null ? bezierCurve.GetAnchorPoints() : null;
        rig = GetComponent<Rigidbody>();
    }

    private void Update() {
        if(bezierCurve == null) {
            return;
        }

        if(target != null) {
            transform.forward = target.forward;
        }

        // Each press starts another coroutine without stopping earlier ones, so overlapping runs
        // all write the position.
        if(Input.GetKeyDown(KeyCode.Space)) {
            bIsMove = true;
            StartCoroutine(PathFollow());
        }
    }

    IEnumerator PathFollow() {
        float StartTime = Time.time;
        float MoveTime = 3f;
        float EndTime = StartTime + MoveTime;

        while(true) {
            // This is the elapsed fraction of the run: 1.5 s into the 3 s run it is 0.5, which is
            // passed to GetPointAt as the curve parameter.
            float clampVal = 1f - Mathf.Clamp((EndTime - Time.time) / MoveTime, 0f, 1f);
            transform.position = bezierCurve.GetPointAt(clampVal);
            if(EndTime < Time.time) {
                break;
            }
            yield return null;
        }
        Debug.Log("####");
    }
}
