// The start: builds the scene named by the argument and runs the player loop on commands read from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string prefs = Environment.GetEnvironmentVariable("ISLAND_PREFS");
        if (!string.IsNullOrEmpty(prefs))
        {
            PlayerPrefs.FilePath = prefs;
        }
        IslandScenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Split('#')[0].Trim();
            if (line.Length > 0)
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(IslandHost.Run(line));
            }
        }
    }
}
