using UnityEngine;

public class OptionMenu : MonoBehaviour {

    UIProgressBar mainProgress;

    public UILabel BackGround_Lb;
    public UILabel SoundEffect_Lb;
    public UILabel GoogleSign_Lb;

    bool bIsInit = false;
    void Awake()
    {
        Init();
    }
     void Start () {
        Init();
	}
    void Init()
    {
        if (bIsInit == true)
            return;
        bIsInit = true;

        DefaultSetting();
    }
    void DefaultSetting()
    {
        if (mainProgress == null)
            mainProgress = transform.GetComponent<UIProgressBar>();
#if UNITY_ANDROID
        mainProgress.value = 0f;
#elif UNITY_IOS
        mainProgress.value = 1f;
#endif

        if(BackGround_Lb != null)
        {
        }
        if(SoundEffect_Lb != null)
        {
        }
    }
    void OnEnable()
    {
        DefaultSetting();
    }

    public void OnChangeProgressBarWithValue(float fValue)
    {
        if(Input.GetMouseButton(0) == false)
        {
            if (fValue >= 0.7f)
            {
                this.gameObject.SetActive(false);
            }

        }
    }

    public void OnClick_BGM()
    {
        if (BackGround_Lb == null)
            return;
    }
    public void OnClick_SoundEffect()
    {
        if (SoundEffect_Lb == null)
            return;
    }
    public void OnClick_GoogleSign()
    {
    }
    public void OnClick_GameQuit()
    {
        Application.Quit();
    }
}
