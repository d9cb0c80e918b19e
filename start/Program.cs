using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the host's part. Registers the title and town scenes, opens the title and
/// reads the console's commands. `--data DIR` sets where saves go (default ./save).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--data");
        Application.persistentDataPath = Path.GetFullPath(at >= 0 && at + 1 < args.Length ? args[at + 1] : "save");
        Scenes.Register();
        Player.Run("title", Console.In);
    }
}
