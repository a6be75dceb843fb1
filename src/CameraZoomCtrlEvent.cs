/// <summary>
/// A camera zoom that an event ends: EndedZoom brings the camera back with nothing to call after.
/// </summary>
public class CameraZoomCtrlEvent : CameraZoomCtrlWithEnable
{
    public void EndedZoom()
    {
        EndedZoom(null);
    }
}
