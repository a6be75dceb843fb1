using System.Collections;
using UnityEngine;

/// <summary>
/// Enabled, moves the hero's camera to zoomTarget over zoomTime, to look at a puzzle; EndedZoom
/// brings it back to where it was over the same time, then calls onEnded. It stays enabled, so
/// the puzzle object it sits on zooms again each time it comes back on.
/// </summary>
public class CameraZoomCtrlWithEnable : MonoBehaviour
{
    [SerializeField]
    private Transform zoomTarget;
    [SerializeField]
    private float zoomTime = 1f;

    private Transform cam;
    private Vector3 backPos;
    private Quaternion backRot;

    private void OnEnable()
    {
        cam = Singleton<HeroChecker>.Instance.heroCtrl.mainCamera.transform;
        backPos = cam.position;
        backRot = cam.rotation;
        StopAllCoroutines();
        StartCoroutine(Zoom(zoomTarget.position, zoomTarget.rotation, false, null));
    }

    public void EndedZoom(DefaultDelegate onEnded)
    {
        StopAllCoroutines();
        StartCoroutine(Zoom(backPos, backRot, true, onEnded));
    }

    private IEnumerator Zoom(Vector3 toPos, Quaternion toRot, bool back, DefaultDelegate onEnded)
    {
        Vector3 fromPos = cam.position;
        Quaternion fromRot = cam.rotation;
        float startTime = Time.time;

        while (Time.time - startTime < zoomTime)
        {
            float t = (Time.time - startTime) / zoomTime;
            cam.position = Vector3.Lerp(fromPos, toPos, t);
            cam.rotation = Quaternion.Slerp(fromRot, toRot, t);
            yield return null;
        }

        cam.position = toPos;
        cam.rotation = toRot;
        if (back && onEnded != null)
            onEnded();
    }
}
