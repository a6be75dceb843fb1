/*
 * Shows a phone-call overlay in two stages: a call panel that fades in with a localized status
 * message, then a receive panel with a running elapsed-time readout, then a fade-out before the
 * window closes. OpenWindow looks up the panels and labels under this object's transform, resets
 * the shared timer and starts the fade-in coroutine. ChangeUI swaps panels and starts the timer
 * coroutine. CloseWindow stops every running coroutine, including the endless timer, and fades the
 * receive panel before handing off to the base close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CellphoneUI : Singleton_PrefabUI<CellphoneUI>
{
    /// <summary>
    /// Guards Init so that the calls from both Awake and Start run base.Init only once.
    /// </summary>
    bool bIsInit = false;

    public UIPanel callPanel;
    public GameObject callBackPhone;
    public GameObject callFrontPhone;
    public UILabel callNameLb;
    public UILabel callMsgLb;

    public UIPanel receivePanel;
    public GameObject receiveBackPhone;
    public GameObject receiveFrontPhone;
    public UILabel receiveNameLb;
    public UILabel receiveTimeLb;

    /// <summary>
    /// Seconds elapsed since the receive panel appeared; it is reset to zero on each open and
    /// advanced each frame only by SetTimer.
    /// </summary>
    float timer = 0f;    

    protected override void Awake()
    {
        base.Awake();
        Init();
    }
    void Start()
    {
        Init();
    }
    public override void Init()
    {
        if (bIsInit)
            return;
        bIsInit = true;
        base.Init();        
    }
    /// <summary>
    /// Finds children by fixed names: CallPanel and ReceivePanel, each with BackPhone and
    /// FrontPhone, and FrontPhone holding Name plus Msg or Time. It runs on every open, so it
    /// overwrites any references assigned in the inspector.
    /// </summary>
    void SetDefaultVelues()
    {
        callPanel = transform.Find("CallPanel").GetComponent<UIPanel>();
        callBackPhone = callPanel.transform.Find("BackPhone").gameObject;
        callFrontPhone = callPanel.transform.Find("FrontPhone").gameObject;
        callNameLb = callFrontPhone.transform.Find("Name").GetComponent<UILabel>();
        callMsgLb = callFrontPhone.transform.Find("Msg").GetComponent<UILabel>();

        receivePanel = transform.Find("ReceivePanel").GetComponent<UIPanel>();
        receiveBackPhone = receivePanel.transform.Find("BackPhone").gameObject;
        receiveFrontPhone = receivePanel.transform.Find("FrontPhone").gameObject;
        receiveNameLb = receiveFrontPhone.transform.Find("Name").GetComponent<UILabel>();
        receiveTimeLb = receiveFrontPhone.transform.Find("Time").GetComponent<UILabel>();
    }
    /// <summary>
    /// This overload leaves callMsgLb untouched, so the label keeps whatever text it last had.
    /// </summary>
    public void OpenWindow(float fadeInTime, ResultDelegate resultDel = null)
    {
        base.OpenWindow(resultDel);

        SetDefaultVelues();

        timer = 0f;
        StartCoroutine(OpenUI(fadeInTime));
    }
    /// <summary>
    /// callMode true picks the receiving-a-call wording and false the placing-a-call wording; the
    /// language is the user's sub-language, and any value outside the four cases falls back to the
    /// Korean text.
    /// </summary>
    public void OpenWindow(float fadeInTime, bool callMode, ResultDelegate resultDel = null)
    {
        base.OpenWindow(resultDel);

        SetDefaultVelues();

        if(callMode)
        {
            switch (Singleton<UserInfo>.Instance.GetSubLanguage())
            {
                case eLanguage.KOR:
                    callMsgLb.text = "전화받는중...";
                    break;
                case eLanguage.ENG:
                    callMsgLb.text = "Receiving phone...";
                    break;
                case eLanguage.CHN:
                    callMsgLb.text = "在接电话...";
                    break;
                case eLanguage.JAP:
                    callMsgLb.text = "電話中...";
                    break;
                default:
                    callMsgLb.text = "전화받는중...";
                    break;
            }
        }
        else
        {
            switch (Singleton<UserInfo>.Instance.GetSubLanguage())
            {
                case eLanguage.KOR:
                    callMsgLb.text = "전화거는중...";
                    break;
                case eLanguage.ENG:
                    callMsgLb.text = "Calling...";
                    break;
                case eLanguage.CHN:
                    callMsgLb.text = "正在打电话...";
                    break;
                case eLanguage.JAP:
                    callMsgLb.text = "Calling...";
                    break;
                default:
                    callMsgLb.text = "전화거는중...";
                    break;
            }
        }        

        timer = 0f;
        StartCoroutine(OpenUI(fadeInTime));
    }
    /// <summary>
    /// Fades the call panel from transparent to opaque over fadeInTime seconds, while the receive
    /// panel stays inactive but preset to full alpha, ready for ChangeUI.
    /// </summary>
    IEnumerator OpenUI(float fadeInTime)
    {
        callPanel.gameObject.SetActive(true);
        receivePanel.gameObject.SetActive(false);
        callPanel.alpha = 0f;
        receivePanel.alpha = 1f;



        float EndTime = Time.time + fadeInTime;
        float clampVal = 0f;
        while (true)
        {
            // clampVal is the share of the fade time still remaining; for example, with fadeInTime
            // 2 and 0.5 s elapsed, 1.5 / 2 = 0.75, so the alpha becomes 0.25.
            clampVal = Mathf.Clamp((EndTime - Time.time) / fadeInTime, 0f, 1f);
            callPanel.alpha = 1f - clampVal;

            if (EndTime < Time.time)
                break;

            yield return null;
        }
        callPanel.alpha = 1f;
    }
    /// <summary>
    /// The timer coroutine started here never ends by itself; only the StopAllCoroutines call in
    /// CloseWindow stops it.
    /// </summary>
    public void ChangeUI()
    {
        callPanel.gameObject.SetActive(false);
        receivePanel.gameObject.SetActive(true);

        StartCoroutine(SetTimer());
    }
    IEnumerator SetTimer()
    {
        while (true)
        {
            timer += Time.deltaTime;
            // Minutes and seconds come from the accumulated deltaTime; for example, timer 125.4
            // gives Floor(2.09) = 2 and Floor(5.4) = 5, shown as 00:02:05 with the first field
            // always 00.
            string min = Mathf.Floor(timer / 60f).ToString("00");
            string sec = Mathf.Floor(timer % 60f).ToString("00");

            receiveTimeLb.text = string.Format("00:{0}:{1}", min, sec);
            yield return null;
        }
    }
    /// <summary>
    /// Stopping all coroutines first ends SetTimer and any unfinished fade-in, so they cannot keep
    /// writing to the panels during the fade-out.
    /// </summary>
    public void CloseWindow(float fadeOutTime)
    {
        StopAllCoroutines();

        StartCoroutine(CloseUI(fadeOutTime));
    }
    /// <summary>
    /// Fades the receive panel from 1 to 0 using the same remaining-time fraction as OpenUI, and
    /// calls the base close only after the fade has finished.
    /// </summary>
    IEnumerator CloseUI(float fadeOutTime)
    {
        float EndTime = Time.time + fadeOutTime;
        float clampVal = 0f;
        while (true)
        {
            clampVal = Mathf.Clamp((EndTime - Time.time) / fadeOutTime, 0f, 1f);
            receivePanel.alpha = clampVal;

            if (EndTime < Time.time)
                break;

            yield return null;
        }        
        base.CloseWindow(true);
    }
}
