/*
 * Each time it is enabled, ends the linked zoom and shows the hero joystick again; with no zoom
 * linked it does nothing.
 */
using UnityEngine;

public class SetHeroCamZoomEndEvent : MonoBehaviour {

    [SerializeField]
    CameraZoomCtrlEvent cameraZoomCtrlEvent;

    private void OnEnable() {
        if (cameraZoomCtrlEvent == null)
            return;

        cameraZoomCtrlEvent.EndedZoom();
        Singleton<HeroChecker>.Instance.SetVisibleJoyStick(true);
    }

    void OnDestroy()
    {
        cameraZoomCtrlEvent = null;
    }
}
