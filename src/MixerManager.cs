/*
 * Fades the MasterVol parameter of the master group's AudioMixer in decibels, between -80 and 0.
 * Awake keeps the app running in the background and, if masterMixer is assigned, starts a 1-second
 * fade-in; the close methods fade out over fadeDelay seconds and can then load a scene, through
 * the loading scene or directly. Each fade is its own coroutine and a new call does not stop a
 * running one, so overlapping fades each write MasterVol every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MixerManager : Singleton<MixerManager>
{
    [SerializeField] AudioMixerGroup mixer;
    
    [SerializeField] AudioMixer audioMixer;
    [SerializeField] AudioMixerGroup masterMixer;
    AudioMixerGroup[] mixers;
    [SerializeField] float fadeDelay = 3f;

    protected override void Awake()
    {
        base.Awake();
        
        Application.runInBackground = true;
        
        Singleton_PrefabUI<UISubController>.instance.Dummy();
        
        if (masterMixer != null)
        {
            OpenSceneFadeInMixer();
        }
    }

    public AudioMixerGroup Mixer
    {
        get { return mixer; }
    }
    
    public void OpenSceneFadeInMixer()
    {
        StartCoroutine(OpenScene());
    }

    /// <summary>
    /// Example: 0.25 seconds in, clampVal is 0.75 and the volume is -60 dB; the ramp is linear in
    /// decibels.
    /// </summary>
    IEnumerator OpenScene()
    {
        float fadeInTime = 1f;
        float EndTime = Time.time + fadeInTime;
        
        masterMixer.audioMixer.SetFloat("MasterVol", -80f);
        
        float clampVal = 0;
        // Time.time is scaled time, so this fade and the close fades stall while Time.timeScale is
        // 0.
        while (true)
        {
            clampVal = Mathf.Clamp((EndTime - Time.time) / fadeInTime, 0, 1);
            masterMixer.audioMixer.SetFloat("MasterVol", (clampVal) * (-80));
            
            if (EndTime < Time.time)
            {
                break;   
            }
            yield return null;   
        }
        
        masterMixer.audioMixer.SetFloat("MasterVol", 0);
    }
    
    public void CloseSceneFadeOutMixer()
    {
        StartCoroutine(CloseScene());
    }

    /// <summary>
    /// Example with fadeDelay 3: one second in, clampVal is 2/3 and the volume is (1 − 2/3) × -80 ≈
    /// -26.7 dB. Every close fade reads masterMixer, so it must be assigned.
    /// </summary>
    IEnumerator CloseScene()
    {
        float EndTime = Time.time + this.fadeDelay;
        float clampVal = 0;
        masterMixer.audioMixer.SetFloat("MasterVol", 0);

        while (true)
        {
            clampVal = Mathf.Clamp((EndTime - Time.time) / this.fadeDelay, 0, 1);
            masterMixer.audioMixer.SetFloat("MasterVol", (1 - clampVal) * (-80));
            
            if (EndTime < Time.time)
            {
                break;   
            }
            yield return null;
        }

        masterMixer.audioMixer.SetFloat("MasterVol", (-80));
       
    }

    public void CloseSceneFadeOutMixerWithSceneChange(string sceneName)
    {
        StartCoroutine(CloseScene(sceneName));
    }

    IEnumerator CloseScene(string sceneName)
    {
        float EndTime = Time.time + this.fadeDelay;
        float clampVal = 0;
        masterMixer.audioMixer.SetFloat("MasterVol", 0);
        
        // The close window receives the same duration as the audio fade.
        Singleton_PrefabUI<SceneCloseUI>.instance.OpenWindow (this.fadeDelay);

        while (true)
        {
            clampVal = Mathf.Clamp((EndTime - Time.time) / this.fadeDelay, 0, 1);
            masterMixer.audioMixer.SetFloat("MasterVol", (1 - clampVal) * (-80f));
            
            if (EndTime < Time.time)
            {
                break;   
            }
            yield return null;
        }

        masterMixer.audioMixer.SetFloat("MasterVol", -80);
        // The target scene name is handed to Loading before the loading scene is opened.
        Loading.SetLoadSceneName(sceneName);
        SceneManager.LoadSceneAsync("loading");

    }
    
    public void CloseSceneFadeOutMixerWithSceneChangeNotLoading(string sceneName)
    {
        StartCoroutine(CloseSceneNotLoading(sceneName));
    }

    IEnumerator CloseSceneNotLoading(string sceneName)
    {
        float EndTime = Time.time + this.fadeDelay;
        float clamp = 0;
        masterMixer.audioMixer.SetFloat("MasterVol", 0);
        
        Singleton_PrefabUI<SceneCloseUI>.instance.OpenWindow (this.fadeDelay);
        
        while (true)
        {
            clamp = Mathf.Clamp((EndTime - Time.time) / fadeDelay, 0, 1);
            masterMixer.audioMixer.SetFloat("MasterVol", (1 - clamp) * (-80f));
            
            if (EndTime < Time.time)
            {
                break;   
            }
            yield return null;
        }
        
        masterMixer.audioMixer.SetFloat("MasterVol", -80);
        // Loads the target scene directly, with no loading scene in between.
        SceneManager.LoadSceneAsync(sceneName);
    }
}
