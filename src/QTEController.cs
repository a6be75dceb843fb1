/*
 * A singleton popup that runs a timed tap QTE. OpenWindow stores the success and failure callbacks
 * and starts a timer that places the button at a random spot and drains its gauge. A click before
 * time runs out fires the success callback and closes the popup. Otherwise the failure callback
 * fires and the popup closes. CloseWindow clears both callbacks.
 */
using UnityEngine;
using System.Collections;

public class QTEController : Singleton_PrefabUI<QTEController>
{
    private bool bIsInit;

    private UIButton btn;

    private UISpriteAnimation btnAni;

    private UISprite qteGuage;

    private EventDelegate SuccessDel;
    private EventDelegate FailedDel;

    private bool bIsQTEChecker = false;

    protected override void Awake()
    {
        Init();
    }

    void Start()
    {
        Init();
    }
    /// <summary>
    /// Finds the QTEBtn child and its QTEgauge sprite, then hides the button. Awake and Start both
    /// call this, and the bIsInit guard makes the second call return.
    /// </summary>
    public override void Init()
    {
        if (bIsInit)
        {
            return;
        }

        bIsInit = true;

        btn = transform.Find("QTEBtn").GetComponent<UIButton>();
        qteGuage = btn.gameObject.transform.Find("QTEgauge").GetComponent<UISprite>();

        btn.gameObject.SetActive(false);
    }

    public void OpenWindow(float showTime, EventDelegate inSuccessDel = null, EventDelegate inFailedDel = null)
    {
        base.OpenWindow(null);

        SuccessDel = inSuccessDel;
        FailedDel = inFailedDel;

        bIsQTEChecker = false;

        StartCoroutine(SetQTETimer(showTime));
    }

    // 시간동안에 버튼으로 채워야 되는 QTE아이콘 팝업
    IEnumerator SetQTETimer(float showTime)
    {
        Debug.Log("SetQTETimer");

        float EndTime = RealTime.time + showTime;

        btn.gameObject.SetActive(true);

        // x is a float from -300 to 300. y uses the integer overload of Random.Range, so it is a
        // whole number from -580 to 579.
        btn.transform.localPosition = new Vector3(Random.Range(-300f, 300f), Random.Range(-580, 580), 0f);

        float clampVal = 0f;
        qteGuage.fillAmount = clampVal;

        while (!bIsQTEChecker)
        {
            // The gauge drains from 1 toward 0. With showTime 4, one second in, clampVal is 0.75.
            clampVal = Mathf.Clamp((EndTime - RealTime.time) / showTime, 0f, 1f);

            qteGuage.fillAmount = clampVal;

            // 실패
            if (EndTime < RealTime.time)
            {
                break;
            }

            yield return null;
        }

        // OnClickQTEBtn sets bIsQTEChecker and has already closed the popup, so the failure path
        // runs only on timeout.
        if (!bIsQTEChecker)
        {
            EventDelegate.Execute(FailedDel);
            CloseWindow(true);
        }
    }

    public override void CloseWindow(bool bConfirm = true)
    {
        base.CloseWindow(bConfirm);

        SuccessDel = null;
        FailedDel = null;
    }

    public void OnClickQTEBtn()
    {

        Debug.Log("QTE Success");
        bIsQTEChecker = true;
        EventDelegate.Execute(SuccessDel);
        CloseWindow(true);

    }
}
