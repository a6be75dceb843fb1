/*
 * Shows the same call-then-receive phone overlay as CellphoneUI, but each open first places its
 * own transform: local x offset 67.5, a -90 degree turn about z and a scale of 0.6. It then looks
 * up the panels by child name. Opening fades in the call panel, ChangeUI swaps to the receive
 * panel and starts an endless elapsed-time counter, and CloseWindow stops all coroutines and fades
 * the receive panel out before the base close. The timer field is reset on every open and advanced
 * only by the counter coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CellphoneUI_H : Singleton_PrefabUI<CellphoneUI_H>
{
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
    /// Seconds since the receive panel appeared; it is reset to zero on each open.
    /// </summary>
    float timer = 0f;
    
    /// <summary>
    /// Reassigns the public panel and label fields from fixed child names (CallPanel and
    /// ReceivePanel, then BackPhone, FrontPhone, Name, Msg and Time) on every open.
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
    /// Position, rotation and scale are overwritten on each open, so editor values for them are
    /// replaced.
    /// </summary>
    public void OpenWindow(float fadeInTime, ResultDelegate resultDel = null)
    {
        transform.localPosition = new Vector3(67.5f, 0f, 0f);
        // Rotation is set in world space, unlike the local position and scale, so the parent's
        // rotation does not affect it.
        transform.rotation = Quaternion.Euler(0f, 0f, -90f);
        transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        SetDefaultVelues();

        timer = 0f;
        StartCoroutine(OpenUI(fadeInTime));
    }
    public void OpenWindow(float fadeInTime, bool callMode, ResultDelegate resultDel = null)
    {
        base.OpenWindow(resultDel);

        transform.localPosition = new Vector3(67.5f, 0f, 0f);
        transform.rotation = Quaternion.Euler(0f, 0f, -90f);
        transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        SetDefaultVelues();
        
        // true shows the receiving-a-call wording and false the placing-a-call wording; languages
        // outside the four cases use the Korean text.
        if (callMode)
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
    /// The receive panel is kept inactive at full alpha, so it appears fully opaque once ChangeUI
    /// turns it on.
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
            // Remaining-time fraction; for example, with fadeInTime 1 and 0.25 s elapsed, 0.75 / 1
            // gives an alpha of 0.25.
            clampVal = Mathf.Clamp((EndTime - Time.time) / fadeInTime, 0f, 1f);
            callPanel.alpha = 1f - clampVal;

            if (EndTime < Time.time)
                break;

            yield return null;
        }
        callPanel.alpha = 1f;
    }
    /// <summary>
    /// Starts a counter that only CloseWindow's StopAllCoroutines ends.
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
            // For example, timer 61.9 gives Floor(1.03) = 1 and Floor(1.9) = 1, shown as 00:01:01.
            string min = Mathf.Floor(timer / 60f).ToString("00");
            string sec = Mathf.Floor(timer % 60f).ToString("00");

            receiveTimeLb.text = string.Format("00:{0}:{1}", min, sec);
            yield return null;
        }
    }
    /// <summary>
    /// Stops the endless timer and any fade-in still running before starting the fade-out.
    /// </summary>
    public void CloseWindow(float fadeOutTime)
    {
        StopAllCoroutines();

        StartCoroutine(CloseUI(fadeOutTime));
    }
    /// <summary>
    /// Alpha goes from 1 to 0 over fadeOutTime, and the base close runs only once the loop has
    /// passed EndTime.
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
