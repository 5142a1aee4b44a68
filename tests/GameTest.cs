using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using TelneDor.Services.Promotion;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, fresh game singletons and its own data folder, as a
/// new install would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 0.02f;
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    static readonly string[] singletons =
    {
        "EventDispatcher.instacne", "GameConst.instance", "ResourceManager.urmIst", "UIWindowManager.instance",
        "ArchiveData.instance", "LoadingScenesManager.instance"
    };

    protected GameTest()
    {
        Restart();
        Application.persistentDataPath = dataFolder;
        EngineLoop.ScenesFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        PromotionServer.Start();
    }

    /// <summary>
    /// Closes the game as the phone would, keeping the data folder; Boot opens it again.
    /// </summary>
    protected static void Restart()
    {
        EngineLoop.Reset();
        foreach (string name in singletons)
        {
            string[] parts = name.Split('.');
            typeof(GameConst).Assembly.GetType(parts[0]).GetField(parts[1], BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        ((System.Collections.IList)typeof(PromotionManager).GetField("_observes", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        try
        {
            Directory.Delete(dataFolder, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>
    /// Runs frames of 0.02 s for that much game time, as the host's wait does.
    /// </summary>
    protected static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            EngineLoop.Step(Frame);
        }
    }

    /// <summary>
    /// Starts the game from scene Splash, as the host does, and waits until the lobby is up.
    /// </summary>
    protected static void Boot()
    {
        SceneManager.LoadScene("Splash");
        Wait(3f);
    }

    /// <summary>
    /// Boots on a phone set to the language and region of lang, such as "pt_BR.UTF-8".
    /// </summary>
    protected static void Boot(string lang)
    {
        string before = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            Boot();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", before);
        }
    }

    /// <summary>
    /// Taps the active object of that name or path and runs a frame, as the host's click does.
    /// </summary>
    protected static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        Assert.True(target != null, "no active object " + name);
        PointerInput.Tap(target);
        EngineLoop.Step(Frame);
    }

    protected static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected string Log
    {
        get { return File.ReadAllText(Path.Combine(dataFolder, "Player.log")); }
    }

    protected string DataFile(string name)
    {
        return Path.Combine(dataFolder, name);
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// The PlayFab stand-in's title file of this install.
    /// </summary>
    protected JsonNode Title
    {
        get { return JsonNode.Parse(File.ReadAllText(DataFile("PlayFabTitle.json"))); }
    }

    /// <summary>
    /// This phone's player in title.
    /// </summary>
    protected static JsonNode Self(JsonNode title)
    {
        return title["Players"].AsArray().First(p => (string)p["CustomId"] == SystemInfo.deviceUniqueIdentifier);
    }
}
