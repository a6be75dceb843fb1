/*
 * Runs a button QTE synced to a timeline. A click succeeds only after TimeLinePause has set
 * bIsPause, and a success places and shows successObj. A click before that pause is a failure: it
 * opens the Failed popup, deactivates this object, stops the director and hides failedDisableObjs.
 * Disabling the object without a success runs the same steps and also deactivates the director's
 * object. TimeLinePauseEvent pauses the director for one second and fails if no click comes in
 * that time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Playables;
using DigitalRubyShared;

public class QTEBtnSync : MonoBehaviour {
    private bool bIsInit = false;

    private UIPanel panel;

    private bool bIsTouched = false;

    [SerializeField]
    private GameObject successObj;

    [SerializeField]
    private PlayableDirector director;

    [SerializeField]
    private float timeDelta;

    private bool bIsPause;

    [SerializeField]
    private GameObject[] failedDisableObjs;

    [SerializeField]
    private float btnCheckTime = 3f;

    private void Awake()
    {
        Init();
        panel = this.GetComponent<UIPanel> ();
		bIsTouched = false;
    }

    private void Start()
	{
        Init();
	}

    private void Init()
    {
        if (bIsInit)
        {
            return;
        }

        bIsInit = true;
        panel = this.GetComponent<UIPanel>();
        bIsTouched = false;

    }

    void OnEnable()
	{
        // timeDelta restarts at zero on each enable, and Update adds Time.deltaTime every frame.
        // It holds the seconds since enabling, for example about 1.5 after 90 frames at 60 fps.
        timeDelta = 0f;

        if (panel != null)
        {
			panel.alpha = 1f;
		}
		bIsTouched = false;
		bIsPause = false;
	}

	void OnDisable()
	{
        // With no successful click, turning off counts as a failure.
        if (!bIsTouched) {
			
			
            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);

            director.Stop();
            director.gameObject.SetActive(false);

			if(failedDisableObjs != null && failedDisableObjs.Length > 0)
			{
				for(int i = 0 ; i < failedDisableObjs.Length; i++)
				{
					if(failedDisableObjs[i] != null)
					{
						failedDisableObjs[i].SetActive(false);
					}
				}
			}
			
			this.gameObject.SetActive(false);
        }
	}

    public void OnClickBtn()
    {
        // Once a success is recorded, further clicks are ignored.
        if (bIsTouched)
        {
            return;
        }

        Debug.LogError("onClickBtn");
        // The panel is hidden on every accepted click, whether it succeeds or fails.
        if (panel != null)
        {
            panel.alpha = 0f;
        }
        
        // Fail!!!
        if (!bIsPause)
        {
            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
            // SetActive(false) runs OnDisable before the next line. bIsTouched is still false
            // there, so OnDisable's failure steps run as well.
            this.gameObject.SetActive(false);

            director.Stop();
            
            if (failedDisableObjs != null && failedDisableObjs.Length > 0)
            {
                for (int i = 0; i < failedDisableObjs.Length; i++)
                {
                    if (failedDisableObjs[i] != null)
                    {
                        failedDisableObjs[i].SetActive(false);
                    }
                }
            }


            return;
        }

        bIsTouched = true;
        if (successObj != null)
        {
            successObj.transform.position = this.transform.position;
            successObj.SetActive(true);
        }

        // Ends a running TimeLinePauseEvent, so its one-second check cannot report a failure after
        // this success.
        StopAllCoroutines();
    }

    void Update()
    {
        timeDelta += Time.deltaTime;    
    }


	public void TimeLinePause()
	{
		bIsPause = true;
	}


	IEnumerator TimeLinePauseEvent()
	{
        if (director != null)
        {
            director.Pause();
        }

		
		bIsPause = true;

        // A click inside this one-second window sets bIsTouched and stops this coroutine. Without
        // a click, the failure steps below run.
        yield return YieldInstructionCache.WaitForSeconds(1f);

        bIsPause = false;

        if (!bIsTouched)
        {
            director.Stop();

			if(failedDisableObjs != null && failedDisableObjs.Length > 0)
			{
				for(int i = 0 ; i < failedDisableObjs.Length; i++)
				{
					if(failedDisableObjs[i] != null)
					{
						failedDisableObjs[i].SetActive(false);
					}
				}
			}

            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
        }
	}
}
