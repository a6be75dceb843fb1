using UnityEngine;

/// <summary>
/// A camera zoom that an event ends: EndedZoom brings the camera back and sends
/// PathEnded to its object, so a touch event there (EventTouchDrag) hands control back.
/// </summary>
public class CameraZoomCtrlEvent : CameraZoomCtrlWithEnable
{
    public void EndedZoom()
    {
        EndedZoom(() => SendMessage("PathEnded", SendMessageOptions.DontRequireReceiver));
    }
}
