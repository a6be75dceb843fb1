/*
 * Starts a timed coroutine when U is pressed or exactly three touches are on the screen. The
 * coroutine waits a frame, then runs two timed phases of about one second each with one frame
 * between, counting clampVal down from 1 to 0 in each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PictureController : MonoBehaviour
{
    private float maxDistance = 15;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            CaptureAction();
        }

        // touchCount is a held state, unlike GetKeyDown, so each frame with three touches starts
        // another coroutine.
        if (Input.touchCount == 3)
        {
            CaptureAction();
        }
    }

    private void CaptureAction()
    {
        StartCoroutine (StartCaptureAction());
    }

    private IEnumerator StartCaptureAction()
    {
        yield return null;

        float StartTime = Time.time;
        float EndTime = StartTime + 1f;
        float clampVal = 0f;
        
        while (true)
        {
            clampVal = Mathf.Clamp((EndTime - Time.time) / 1f, 0, 1);
            
            // A phase ends on the first frame after its end time, so it lasts a little over one
            // second.
            if (EndTime < Time.time)
            {
                break;   
            }
            yield return null;   
        }

        yield return null;

        StartTime = Time.time;
        EndTime = StartTime + 1f;
        clampVal = 0f;
        
        while (true)
        {
            clampVal = Mathf.Clamp((EndTime - Time.time) / 1, 0, 1);
            
            if (EndTime < Time.time)
            {
                break;   
            }
            yield return null;   
        }
    }
}
