/*
 * Runs a drag QTE. After TimeLinePause, holding the button makes the object follow the pointer's
 * vertical position in UI space, and entering the target collider counts as success and shows
 * successObj there. If the object is disabled without reaching the target, the director is stopped
 * and the Failed popup opens. With no director assigned, nothing happens on failure.
 */
using UnityEngine;
using UnityEngine.Playables;

public class QTEDrag : MonoBehaviour
{
	private bool bIsInit = false;

    private bool bIsTouched = false;

    private bool bIsPause;

    [SerializeField]
    private GameObject successObj;

    [SerializeField]
    private PlayableDirector director;

	private Vector3 pos;

	[SerializeField]
	private Collider target;


	[SerializeField]
	private Transform targetTr;

    private bool bIsTrigger = false;

	void Awake()
	{
		Init ();
	}

	void Start ()
	{
        Init ();
	}


	private void Init()
	{
		if (bIsInit) {
			return;
		}

		bIsInit = true;

        bIsTouched = false;
        bIsPause = false;
        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;
	}

    void OnEnable()
    {
        bIsTouched = false;
        bIsPause = false;
        bIsTrigger = false;
    }

	private int mUIWidth = 720;
	private int mUIHeight = 1280;
	
	/// <summary>
	/// Screen size is read once, in Init. Later resolution changes are not picked up.
	/// </summary>
	private int mScreenWidth;
	private int mScreenHeight;
    
    void Update()
    {

        // The object follows finger 0 (the mouse when there is no touch) only after TimeLinePause
        // and while the button is held.
        if (bIsPause)
        {
            if (bIsTouched)
            {
                this.transform.localPosition = calcurateTargetPos(Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition);
            }
        }
    }

	void OnDisable()
	{
		if (!bIsTrigger && director != null) {
            director.Stop();
            Singleton_PrefabUI<PopUpUIStartTitleScene>.instance.OpenWindow("Failed", FailedType.Charlie);
        }
	}

	void OnTriggerEnter(Collider col)
	{
		Debug.Log(col.name);

		// Only the assigned target collider counts. Any other collider is just logged.
		if( col.Equals(target) )
		{
			Debug.Log("OnTriggerEnter");
            bIsTrigger = true;
            if (successObj != null)
            {
                successObj.transform.position = this.transform.position;
                successObj.SetActive(true);
            }
        }
	}

	void OnTriggerExit(Collider col)
	{
		if( col.Equals(target) )
		{
			Debug.Log("OnTriggerExit");
		}
	}

    public void OnPressBtn()
    {
        // Presses before the pause are ignored, so dragging cannot start early. A release always
        // clears the hold.
        if (!bIsPause)
        {
            return;
        }

        bIsTouched = true;
    }

    public void OnReleaseBtn()
    {
        bIsTouched = false;
    }

	public void TimeLinePause()
	{
		bIsPause = true;
	}

    // 눌려진 버튼의 포지션 계산 및 범위를 벗어날경우 재지정 (UI기준)
    private Vector2 calcurateTargetPos(Vector2 mousePos)
    {
        Vector2 _pos;

        _pos.x = this.transform.localPosition.x;

        // Maps screen y into a 1280-unit-tall space centered on 0, after adding 63 pixels. On a
        // 1280-pixel screen, y=577 gives t=0.5 and a UI y of 0. Lerp clamps t, so the result stays
        // between -640 and 640.
        _pos.y = Mathf.Lerp(-mUIHeight / 2, mUIHeight / 2, (mousePos.y + 63f) / mScreenHeight);

        // The object can only move up: a computed y at or below the current one keeps the current
        // y. x never changes.
        if(_pos.y <= transform.localPosition.y)
        {
            _pos.y = transform.localPosition.y;
        }

        return _pos;
    }


}
