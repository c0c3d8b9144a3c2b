// The start: does the part of the Unity engine that loads scene 0 and runs the frames, and is the
// device (see Device). The PlayerPrefs file is the first argument, or PLAYERPREFS, or
// playerprefs.json in the current folder.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json");
        Device device = new Device(Console.Out);
        for (string line; (line = Console.ReadLine()) != null;) device.Run(line);
        Engine.Quit();
    }

    /// <summary>Registers the scenes and prefabs and loads scene 0, as Unity does at launch.</summary>
    public static void Start(string prefsFile)
    {
        PlayerPrefs.FilePath = prefsFile;
        Scenes.Register();
        Prefabs.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
    }
}
