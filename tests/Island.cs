using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene the way examples/Island does, on a PlayerPrefs file of the test's own, and runs the host's commands.
static class Island
{
    /// <summary>
    /// Loads a scene the way examples/Island does. With freshPrefs false the previous PlayerPrefs
    /// file stays, so the scene reads what the last run saved.
    /// </summary>
    public static void Start(string scene, bool freshPrefs = true)
    {
        if (freshPrefs)
        {
            // Every test writes to its own random file, so saved state never carries from one test
            // into the next.
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "island-tests", Path.GetRandomFileName());
        }
        // Time.timeScale is static and survives scene loads. A value left by an earlier test would
        // change how far each wait advances.
        Time.timeScale = 1f;
        IslandScenes.Register();
        SceneManager.LoadScene(scene);
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            // Each result ends with a newline. An empty command list returns "".
            output += IslandHost.Run(command) + "\n";
        }
        return output;
    }

    public static void Play(params string[] loot)
    {
        Start("game");
        Run("wait 0.5", "call GameController GameController SwitchIntro false", "call GameController GameController OpenTutor",
            "call Canvas/Tutor GameObject SetActive false", "call GameController GameController SetPause false", "wait 0.2");
        foreach (string item in loot)
        {
            Run("call GameController GameController LootTheItem " + item);
        }
    }

    public static int Count(ItemType type)
    {
        // A kind with no stack counts as 0 rather than throwing.
        return InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out InventoryItem item) ? item.count : 0;
    }

    public static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            // Restored in finally, so a failing command leaves no later output captured.
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
