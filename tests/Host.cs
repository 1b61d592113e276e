using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example as a user would: a fresh start in a scene, then typed commands; Run returns
/// what was printed since the last Run.
/// </summary>
static class Host {

    static readonly StringWriter output = new StringWriter();

    public static void Load(string scene)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(output);
        Application.Reset();
        Scenes.Register();
        SceneManager.Build(scene);
        output.GetStringBuilder().Clear();
    }

    /// <summary>
    /// A two-player match in its first level, once the opening wipe is over.
    /// </summary>
    public static void Match()
    {
        Load("level1_2");
        Run("frames 25");
    }

    public static string Run(params string[] commands)
    {
        foreach (string command in commands) { Program.Run(command); }
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    public static string Selected() { return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name; }
}
