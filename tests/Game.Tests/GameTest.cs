using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one global world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine and empty PlayerPrefs, kept in a folder of the test run's own.
/// </summary>
public abstract class GameTest
{
    [ModuleInitializer]
    internal static void UseOwnDataDir()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
    }

    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>A saved game: the chapter to start and the joystick mode, as an earlier play left them.</summary>
    protected static void SaveProgress(string chapter, bool joyStick)
    {
        Host.Build(() => new GameObject("SavedData").AddComponent<UserInfo>());
        Singleton<UserInfo>.Instance.NextChapterObjName = chapter;
        Singleton<UserInfo>.Instance.bIsJoyStick = joyStick;
    }

    /// <summary>The opening room, loaded at a saved chapter and joystick mode.</summary>
    protected static void LoadStartRoom(string chapter, bool joyStick)
    {
        Host.RegisterScene("Start_room", Program.BuildStartRoom);
        SaveProgress(chapter, joyStick);
        SceneManager.LoadScene("Start_room");
        Host.Frame();
    }

    protected static GameObject Chapter(string name)
    {
        return GameObject.Find(name);
    }

    protected static float MasterVol(MixerManager mixer)
    {
        float value;
        Assert.True(mixer.Mixer.audioMixer.GetFloat("MasterVol", out value));
        return value;
    }
}
