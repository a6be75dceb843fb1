// The start: plays Unity's part for the opening scene. It registers the builders of the
// "Start_room" and "loading" scenes (what the scene files would hold), loads "Start_room" with the
// chapter "Intro_01" saved, walks the hero into the scene-change volume and runs the frames until
// the next chapter's scene has been built through "loading".
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Each entry in loaded is one scene load, in order, so a scene change that passes through the
/// loading scene adds two entries after the first load.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Host.RegisterScene("Start_room", BuildStartRoom);
        // The loading scene holds only an object with a Loading component.
        Host.RegisterScene("loading", () => new GameObject("Loading").AddComponent<Loading>());

        // What an earlier play saved: the chapter to start, and the joystick mode to walk in.
        Host.Build(() => new GameObject("SavedData").AddComponent<UserInfo>());
        Singleton<UserInfo>.Instance.NextChapterObjName = "Intro_01";
        Singleton<UserInfo>.Instance.bIsJoyStick = true;

        // The handler is attached before LoadScene, so Start_room's own first load becomes the
        // first entry.
        List<string> loaded = new List<string>();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            loaded.Add(scene.name);
            Debug.Log("[example] scene loaded: " + scene.name);
        };
        SceneManager.LoadScene("Start_room");
        // Gives the freshly built scene time to settle before the first report.
        Host.Run(1.5f);
        Report();

        Debug.Log("[example] the hero walks forward");
        Host.SetKey(KeyCode.W, true);
        // The loop allows at most 30 * 20 = 600 frames and stops early once the three loads
        // Start_room, loading, Start_room have been recorded.
        for (int frame = 0; frame < 30 * 20 && loaded.Count < 3; frame++)
        {
            Host.Frame();
        }
        Host.SetKey(KeyCode.W, false);
        Host.Run(1.5f);
        Report();

        // GameObject.Find returns only active objects, and the chapter objects are built inactive,
        // so a found Intro_02 means the rebuilt scene switched that chapter on.
        bool changed = loaded.Count == 3 && loaded[1] == "loading" && GameObject.Find("Intro_02") != null;
        Debug.Log(changed ? "[example] the next chapter was reached through the loading scene" : "[example] the scene change did not happen");
        // The exit code is 0 when the change happened and 1 otherwise, so a script can check the
        // run.
        return changed ? 0 : 1;
    }

    private static void Report()
    {
        float volume;
        // The scene must hold a MixerManager and a HeroChecker with heroCtrl set, both of which
        // BuildStartRoom supplies.
        Object.FindObjectOfType<MixerManager>().Mixer.audioMixer.GetFloat("MasterVol", out volume);
        // The "on" flag is true only while the saved chapter's object is active, since Find skips
        // inactive objects.
        Debug.Log("[example] scene " + SceneManager.GetActiveScene().name + ", chapter " + Singleton<UserInfo>.Instance.NextChapterObjName
            + " on: " + (GameObject.Find(Singleton<UserInfo>.Instance.NextChapterObjName) != null) + ", MasterVol " + volume + " dB, hero at "
            + Singleton<HeroChecker>.Instance.heroCtrl.transform.position);
    }

    /// <summary>
    /// Registered for Start_room, this runs again on every load of that scene, including the reload
    /// that the volume triggers.
    /// </summary>
    public static void BuildStartRoom()
    {
        GameObject hero = new GameObject("Hero");
        hero.tag = "Hero";
        // The CharacterController and the child camera exist before HeroController is added, so
        // its Awake picks them up through GetComponent and GetComponentInChildren.
        hero.AddComponent<CharacterController>();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.SetParent(hero.transform);
        cam.transform.localPosition = new Vector3(0f, 0.6f, 0f);
        HeroController heroCtrl = hero.AddComponent<HeroController>();
        // Report, and the events that take the hero through HeroChecker, read this heroCtrl.
        new GameObject("HeroChecker").AddComponent<HeroChecker>().heroCtrl = heroCtrl;

        new GameObject("UserInfo").AddComponent<UserInfo>();
        new GameObject("MainManager").AddComponent<MainManager>();

        AudioMixerGroup master = new AudioMixerGroup(new AudioMixer());
        MixerManager mixer = new GameObject("MixerManager").AddComponent<MixerManager>();
        // These calls set serialized fields by name, as the scene file would.
        Host.Set(mixer, "mixer", master);
        Host.Set(mixer, "audioMixer", master.audioMixer);
        Host.Set(mixer, "masterMixer", master);

        GameObject close = new GameObject("SceneCloseUI");
        close.AddComponent<UIPanel>().alpha = 0f;
        TweenAlpha fade = close.AddComponent<TweenAlpha>();
        fade.from = 0f;
        fade.to = 1f;
        // The fade stays off and the panel transparent until something enables the tween.
        fade.enabled = false;
        close.AddComponent<SceneCloseUI>();

        UISubController sub = new GameObject("UISubController").AddComponent<UISubController>();
        Host.Set(sub, "bottomLabel", Label(sub.transform, "Bottom"));
        Host.Set(sub, "centerLabel", Label(sub.transform, "Center"));

        List<GameObject> chapters = new List<GameObject>();
        foreach (string name in new[] { "Intro_01", "Intro_02" })
        {
            GameObject chapter = new GameObject(name);
            chapter.AddComponent<ChapterItem>();
            // Both chapters start inactive; ChapterManager gets them in list order, Intro_01 then
            // Intro_02.
            chapter.SetActive(false);
            chapters.Add(chapter);
        }
        Host.Set(new GameObject("ChapterManager").AddComponent<ChapterManager>(), "listChapterObjs", chapters);

        // The first chapter ends in a volume three metres ahead that changes to the next chapter.
        GameObject volume = new GameObject("NextChapterVolume");
        // As a child of Intro_01, the volume is active only while that chapter is.
        volume.transform.SetParent(chapters[0].transform);
        // It is placed after parenting, at world z = 3, directly ahead of the hero, who starts at
        // the origin and walks along +Z with W.
        volume.transform.position = new Vector3(0f, 0f, 3f);
        // A depth of 1 makes the box span z from 2.5 to 3.5, so the hero enters it about 2.5
        // metres in.
        volume.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
        volume.AddComponent<MeshRenderer>();
        TriggerSceneChanger changer = volume.AddComponent<TriggerSceneChanger>();
        // The changer reloads Start_room itself, so the third load is Start_room again, this time
        // with Intro_02 as the next chapter.
        Host.Set(changer, "sceneName", "Start_room");
        Host.Set(changer, "nextChapterObj", "Intro_02");
    }

    /// <summary>
    /// Creates an inactive child of parent that carries a UILabel.
    /// </summary>
    private static UILabel Label(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(false);
        return go.AddComponent<UILabel>();
    }
}
