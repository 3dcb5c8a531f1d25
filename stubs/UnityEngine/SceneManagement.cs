// Stand-ins for Unity's SceneManager and Scene: scenes are builders the host registers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return GameObject.all.Where(go => go.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene activeScene;

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Unity completes LoadScene in the next frame, while this stub loads at once when
        /// PlayerLoop.frameRunning is false and otherwise at the end of the current frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: no builder is registered for it");
            }
            else if (PlayerLoop.frameRunning)
            {
                PlayerLoop.endOfFrame += () => Load(sceneName, build);
            }
            else
            {
                Load(sceneName, build);
            }
        }

        static void Load(string sceneName, Action build)
        {
            foreach (GameObject go in activeScene.GetRootGameObjects())
            {
                Object.DestroyImmediate(go);
            }
            activeScene.name = sceneName;
            build();
        }
    }
}
