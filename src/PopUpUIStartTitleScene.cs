/*
 * Shows a failure popup that fades in over one second and has a continue button that reloads the
 * current chapter. Both OpenWindow overloads stop hero rotation and movement and tell
 * ChapterManager the game failed when one exists. They then reset the popup through
 * DefaultSetting, write the message and start AlphaTweenStart; the typed overload also shows one
 * of the marker objects. OnClickContinueBtn takes the scene from UserInfo's current chapter.
 * bIsClick is cleared on each open and lets the button act once per opening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpUIStartTitleScene : Singleton_PrefabUI<PopUpUIStartTitleScene>
{
    /// <summary>
    /// Set by the first Init, so DefaultSetting runs from Init once even though Awake and Start
    /// both call it.
    /// </summary>
    private bool bIsInit;
    /// <summary>
    /// Guards OnClickContinueBtn against repeated presses; each OpenWindow clears it.
    /// </summary>
    private bool bIsClick;
    private UILabel msgText;
    private UIPanel mainPanel;

    private GameObject CharlieObj;
    private GameObject JamesObj;
    private GameObject FailedObj;

    /// <summary>
    /// Alternates to the three objects above, shown instead of them when UserInfo.bIsJoyStick is
    /// true.
    /// </summary>
    private GameObject CharlieObj_H;
    private GameObject JamesObj_H;
    private GameObject FailedObj_H;

    protected override void Awake ()
    {
        base.Awake ();
        Init ();
    }

    void Start ()
    {
        Init ();
    }

    /// <summary>
    /// base.Init is called on every call, ahead of the guard, while DefaultSetting runs only on the
    /// first.
    /// </summary>
    public override void Init ()
    {
        base.Init ();

        if (bIsInit)
            return;

        bIsInit = true;

        DefaultSetting ();
    }

    public void OpenWindow (string inText, ResultDelegate resultDel = null)
    {
        base.OpenWindow (resultDel);

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove (false, false, false);

        if (Singleton<ChapterManager>.Instance != null)
        {
            Singleton<ChapterManager>.Instance.GameFailed ();
        }

        // Hides all six markers and picks the message font; this overload shows no marker.
        DefaultSetting ();

        bIsClick = false;
        msgText.text = inText;

        // Starting at zero keeps the panel invisible until AlphaTweenStart raises it.
        mainPanel.alpha = 0f;

        StartCoroutine (AlphaTweenStart ());
    }

    public void OpenWindow (string inText, FailedType type, ResultDelegate resultDel = null)
    {
        base.OpenWindow (resultDel);

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove (false, false, false);

        DefaultSetting ();

        // Each case shows the _H variant in joystick mode and the plain one otherwise.
        // DefaultSetting just hid all six, so one marker ends up visible for these three values.
        switch (type)
        {
            case FailedType.Charlie:
                if (Singleton<UserInfo>.Instance.bIsJoyStick)
                    CharlieObj_H.SetActive (true);
                else
                    CharlieObj.SetActive (true);
                break;

            case FailedType.James:
                if (Singleton<UserInfo>.Instance.bIsJoyStick)
                    JamesObj_H.SetActive (true);
                else
                    JamesObj.SetActive (true);
                break;

            case FailedType.Failed:
                if (Singleton<UserInfo>.Instance.bIsJoyStick)
                    FailedObj_H.SetActive (true);
                else
                    FailedObj.SetActive (true);
                break;
        }

        if(Singleton<ChapterManager>.Instance != null)
        {
            Singleton<ChapterManager>.Instance.GameFailed ();
        }

        bIsClick = false;
        msgText.text = inText;

        mainPanel.alpha = 0f;

        StartCoroutine (AlphaTweenStart ());
    }

    /// <summary>
    /// Raises mainPanel.alpha from 0 to 1 over one second of Time.time, which is scaled game time,
    /// so the pace follows Time.timeScale. Example: 0.25 s in, clampVal is (1 - 0.25) / 1 = 0.75
    /// and alpha is 0.25.
    /// </summary>
    private IEnumerator AlphaTweenStart ()
    {
        float StartTime = Time.time;
        float Endtime = StartTime + 1f;
        float clampVal = 0f;

        while(true)
        {
            clampVal = Mathf.Clamp ((Endtime - Time.time) / 1f, 0f, 1f);

            mainPanel.alpha = 1f - clampVal;

            if (Endtime < Time.time)
                break;

            yield return null;
        }

        Singleton<HeroChecker>.Instance.SetHeroRotAndMove (false, false, false);

        mainPanel.alpha = 1f;

        Debug.Log ("### : " + Time.timeScale);
    }

    /// <summary>
    /// Retries the current chapter: its name becomes the next chapter object name, and MixerManager
    /// fades out and loads its scene. Because of the bIsClick check, extra presses do nothing until
    /// the next OpenWindow.
    /// </summary>
    public void OnClickContinueBtn ()
    {
        if (bIsClick)
            return;

        bIsClick = true;

        Singleton<UserInfo>.Instance.NextChapterObjName = Singleton<UserInfo>.Instance.CurrentChapterData.chapterName;
        Singleton<MixerManager>.Instance.CloseSceneFadeOutMixerWithSceneChange (Singleton<UserInfo>.Instance.CurrentChapterData.sceneName);

        Debug.LogError ("OnClick Continue Button!!");
    }

    /// <summary>
    /// msgText and mainPanel are looked up once and cached, but the six marker objects are found
    /// again on every call. All six children and MsgText must exist under this transform, because
    /// Find returns null for a missing name and .gameObject would then throw.
    /// </summary>
    private void DefaultSetting ()
    {
        if (msgText == null)
        {
            msgText = transform.Find ("MsgText").GetComponent<UILabel> ();
        }

        if (mainPanel == null)
        {
            mainPanel = GetComponent<UIPanel> ();
        }

        CharlieObj = transform.Find ("Charlie").gameObject;
        JamesObj = transform.Find ("James").gameObject;
        FailedObj = transform.Find ("Fail").gameObject;
        
        CharlieObj_H = transform.Find ("Charlie_H").gameObject;
        JamesObj_H = transform.Find ("James_H").gameObject;
        FailedObj_H = transform.Find ("Fail_H").gameObject;
        
        CharlieObj.SetActive (false);
        JamesObj.SetActive (false);
        FailedObj.SetActive (false);
        
        CharlieObj_H.SetActive (false);
        JamesObj_H.SetActive (false);
        FailedObj_H.SetActive (false);

        if (msgText != null)
        {
            // Picks the message font from the sub language; any language outside the four cases
            // gets the Korean font.
            switch (Singleton<UserInfo>.Instance.GetSubLanguage ())
            {
                case eLanguage.KOR:
                    msgText.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.korNorFont;
                    break;

                case eLanguage.ENG:
                    msgText.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.engNorFont;
                    break;

                case eLanguage.CHN:
                    msgText.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.chnNorFont;
                    break;

                case eLanguage.JAP:
                    msgText.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.japNorFont;
                    break;

                default:
                    msgText.ambigiousFont = Singleton<TxMeshRotationRemove>.Instance.korNorFont;
                    break;
            }
        }
    }

    public override void CloseWindow (bool bConfirm = true)
    {
        base.CloseWindow (bConfirm);
    }
}
