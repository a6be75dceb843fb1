/*
 * Registers a pinch-scale recognizer with FingersScript at Start and removes it in OnDestroy. Each
 * state change runs Gesture_Updated, which only logs how an ended pinch changed the scale.
 */
using DigitalRubyShared;
using UnityEngine;

public class ZoomEvent : MonoBehaviour
{

    private ScaleGestureRecognizer scaleGesture;
    private PanGestureRecognizer panGesture;
    private TapGestureRecognizer tapGesture;

    private Camera _camera;

    private void Start()
    {
        _camera = Camera.main;

        scaleGesture = new ScaleGestureRecognizer();
        scaleGesture.StateUpdated += Gesture_Updated;
        FingersScript.Instance.AddGesture(scaleGesture);
    }

    /// <summary>
    /// Removing the recognizer stops FingersScript from calling Gesture_Updated on a destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        if (scaleGesture != null)
        {
            FingersScript.Instance.RemoveGesture(scaleGesture);
            scaleGesture = null;
        }

        if (panGesture != null)
        {
            FingersScript.Instance.RemoveGesture(panGesture);
            panGesture = null;
        }

        if (tapGesture != null)
        {
            FingersScript.Instance.RemoveGesture(tapGesture);
            _camera = null;
        }
    }

    private void Gesture_Updated(GestureRecognizer gesture)
    {
        // A multiplier below 1 and one above 1 go to separate log calls; exactly 1 logs nothing.
        if (scaleGesture.State == GestureRecognizerState.Ended &&
            scaleGesture.ScaleMultiplier < 1.0f)
        {
            Debug.LogError("Zoom Gesture Ended");
        }
        if (scaleGesture.State == GestureRecognizerState.Ended &&
            scaleGesture.ScaleMultiplier > 1.0f)
        {
            Debug.Log("Zoom Gesture Ended");
        }
    }
}
