using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene the way examples/Island does, on a PlayerPrefs file of the test's own, and runs the host's commands.
static class Island
{
    public static void Start(string scene, bool freshPrefs = true)
    {
        if (freshPrefs)
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "island-tests", Path.GetRandomFileName());
        }
        Time.timeScale = 1f;
        IslandScenes.Register();
        SceneManager.LoadScene(scene);
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output += IslandHost.Run(command) + "\n";
        }
        return output;
    }
}
