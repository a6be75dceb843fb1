/*
 * When Space is pressed, loads a scene asset bundle from a local file and switches to the first
 * scene in the bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LoadBundle : MonoBehaviour {
    public string strURL = "D:\\UnityProj\\Program\\evo180131\\New Unity Project\\AssetBundles\\gamescnees";
    //是否已开始加载场景包
    bool bIsLoadSceneBundle;

    void Start ()
    {
        bIsLoadSceneBundle = false;
	}

    /// <summary>
    /// The flag is never cleared, so only the first Space press starts a load; the scene name is
    /// the first path's file name without extension, e.g. Assets/Level.unity gives Level.
    /// </summary>
    void Update () { if (Input.GetKeyDown (KeyCode.Space)) { if (bIsLoadSceneBundle) { return; } bIsLoadSceneBundle = true; StartCoroutine (LoadSceneBundle ()); } } IEnumerator LoadSceneBundle () { WWW www = new WWW ("file://" + strURL); while (!www.isDone) { yield return null; } AssetBundle testBundle = www.assetBundle; if (testBundle.isStreamedSceneAssetBundle) { string[] ScenePaths = testBundle.GetAllScenePaths (); string SceneName = Path.GetFileNameWithoutExtension (ScenePaths[0]); Debug.LogError ("Scene Asset Bundle : " + ScenePaths[0]); UnityEngine.SceneManagement.SceneManager.LoadScene (SceneName); } } }
