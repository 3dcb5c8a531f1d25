// Stand-in for Unity's Application: level loading through SceneManager, and URLs printed instead of opened.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }

        public static void OpenURL(string url)
        {
            // This only prints the address, while Unity's OpenURL opens it.
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
