// Stand-in for Unity's Resources: Load finds the text asset Resources/<path>.txt beside the build.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only .txt files load, and always as a TextAsset; Unity loads any asset type.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
    }
}
