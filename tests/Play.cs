using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the start's scenes for a test, each with its own save folder, the way the program does.
/// </summary>
public static class Play
{
    private static bool registered;

    public static string Data;

    public static void Title()
    {
        Fresh();
        Player.OpenScene("title");
    }

    /// <summary>The town at its first frame: the template written, the newest slot loaded.</summary>
    public static void Town(bool endTalks = true)
    {
        Fresh();
        Player.OpenScene("town");
        Player.Frame();
        if (endTalks)
        {
            EndTalks();
        }
    }

    public static void Fresh(string data = null)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "town-test-" + Path.GetRandomFileName());
        Application.persistentDataPath = Data;
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        Directory.CreateDirectory(Data);
        typeof(GameManager).GetField("GManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Loadsave.Sid = 1;
        Time.timeScale = 1;
        Player.errors = 0;
        Player.quit = false;
    }

    /// <summary>Clicks through the talk on screen until it ends.</summary>
    public static void EndTalks()
    {
        for (int i = 0; i < 50 && TalkManager.TKInstance.intalk; i++)
        {
            Player.Click("Canvas/Talk");
            Player.Frame();
        }
    }

    public static bool Click(string path)
    {
        bool ok = Player.Click(path);
        Player.Frame();
        return ok;
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>The text of the newest confirmation window, pressing OK on it.</summary>
    public static string Confirm()
    {
        string text = Text("Canvas/QRwindow(Clone)/Text");
        Click("Canvas/QRwindow(Clone)/OK");
        return text;
    }
}
