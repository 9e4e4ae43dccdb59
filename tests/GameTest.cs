/*
 * Base for every test class here. Its constructor clears shared static state and boots the game,
 * and its helpers read the scene, prefs and UI.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does: a fresh start, the menu loaded and one frame run.
public abstract class GameTest
{
    protected GameTest()
    {
        // Each public GlobalStack field gets a fresh default value before the boot, so no earlier
        // test leaks in.
        foreach (FieldInfo field in typeof(GlobalStack).GetFields())
            field.SetValue(null, Activator.CreateInstance(field.FieldType));
        Scenes.Boot();
        Run("frames 1");
    }

    // The example's commands; what the game printed meanwhile is returned.
    protected static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the console even if a command throws.
        try { foreach (string command in commands) Host.Run(command); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static GameObject Find(string name) { return Engine.Objects().First(g => g.name == name); }
    /// <summary>
    /// First throws on a missing name, while Active returns false because GameObject.Find skips
    /// inactive objects.
    /// </summary>
    protected static bool Active(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// A key that was never set reads as 0.
    /// </summary>
    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    protected static T Script<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static string Material(string renderer, int slot) { return Find(renderer).GetComponent<Renderer>().materials[slot].name; }
    protected static string[] Materials(Renderer renderer) { return renderer.materials.Select(m => m.name).ToArray(); }
}
