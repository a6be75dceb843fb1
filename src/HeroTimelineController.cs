/*
 * Plays Timeline assets through one PlayableDirector while a CinemachineBrain drives the camera,
 * then puts the camera back. Init, which does its work once, finds the child camera, takes its
 * brain and records its local pose. A single asset is only loaded and its director object switched
 * on; a list is run in order by a coroutine that plays each asset for its duration and then calls
 * StopCinemachine to switch everything off and restore the pose.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class HeroTimelineController : Singleton<HeroTimelineController>
{
    private bool bIsInit = false;
    private Camera mainCamera;
    
    [SerializeField] private CinemachineBrain cameraBrain;
    [SerializeField] private PlayableDirector playableDirector;
    
    public List<PlayableAsset> playList;

    private Vector3 cameraOriginPos;
    private Quaternion cameraOriginRot;

    protected override void Awake()
    {
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Awake and Start both call this; the flag lets only the first call do work.
    /// </summary>
    public override void Init()
    {
        if (bIsInit)
        {
            return;
        }

        bIsInit = true;

        // GetComponentInChildren also checks this object itself and by default skips inactive
        // children.
        if (transform.GetComponentInChildren<Camera>() != null)
        {
            mainCamera = transform.GetComponentInChildren<Camera>();
        }

        if (mainCamera != null)
        {
            // This replaces any brain set in the Inspector, with null if the camera has none.
            cameraBrain = mainCamera.gameObject.GetComponent<CinemachineBrain>();

            cameraOriginPos = mainCamera.transform.localPosition;
            cameraOriginRot = mainCamera.transform.localRotation;
        }
    }

    private void PlayCinemachine()
    {
        if (cameraBrain != null)
        {
            cameraBrain.enabled = true;    
        }
        playableDirector.gameObject.SetActive(true);
    }

    private void StopCinemachine()
    {
        playableDirector.gameObject.SetActive(false);
        
        if (cameraBrain != null)
        {
            cameraBrain.enabled = false; 
        }

        // Without a child camera from Init no pose was stored, so there is none to put back.
        if (mainCamera != null)
        {
            mainCamera.transform.localPosition = cameraOriginPos;
            mainCamera.transform.localRotation = cameraOriginRot;
        }
    }

    public void SetPlayableDataWithPlay(PlayableAsset inData)
    {
        playableDirector.playableAsset = inData;
        PlayCinemachine();
    }

    public void SetPlayableDataWithPlay(List<PlayableAsset> inData)
    {
        // The old list is only let go, not cleared: it is the caller's own, and may be played again.
        if (playList != null)
        {
            playList = null;
        }
        
        playList = inData;
        StartCoroutine (PlayCinemachineWithList());
    }

    /// <summary>
    /// playList must hold at least one asset, since index 0 is read at once; the field is read
    /// again on each step, so a new list passed mid-run changes what this run plays next.
    /// </summary>
    private IEnumerator PlayCinemachineWithList()
    {
        int playIdx = 0;
        playableDirector.playableAsset = playList[playIdx];
        
        if (cameraBrain != null)
        {
            cameraBrain.enabled = true;    
        }
        playableDirector.gameObject.SetActive(true);
        
        while (true)
        {
            playableDirector.Play();
            // Each asset waits its own duration in seconds, cast from double; for assets of 3 and
            // 4.5 seconds the sequence stops after 7.5 seconds.
            yield return YieldInstructionCache.WaitForSeconds((float)playList[playIdx].duration);

            playIdx++;
            if (playIdx >= playList.Count)
            {
                break;
            }
            else
            {
               playableDirector.playableAsset = playList[playIdx]; 
            }
        }
        
        StopCinemachine();        
        yield return null;
    }
}
