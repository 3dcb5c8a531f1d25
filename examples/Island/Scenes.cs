// The scenes "menu" and "game", built in code as Unity would load them; art is named blank placeholders.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public static partial class IslandScenes
{
    /// <summary>
    /// Parent of every object that Go builds without an explicit parent; it is created and
    /// destroyed inside Load, so Go and the helpers built on it belong inside a scene builder.
    /// </summary>
    static GameObject loader;

    public static void Register()
    {
        // Each name is bound to a builder wrapped in Load; these are the names Program passes to
        // SceneManager.LoadScene, with menu as its fallback.
        SceneManager.RegisterScene("menu", () => Load(BuildMenu));
        SceneManager.RegisterScene("game", () => Load(BuildGame));
    }

    // Unity creates every object of a scene before the first Awake: the scene is built under one inactive object,
    // woken in one go, and then its objects become the scene's roots.
    static void Load(Action build)
    {
        loader = new GameObject("Loading");
        loader.SetActive(false);
        build();
        loader.SetActive(true);
        // Each pass detaches the first child and relies on SetParent(null) removing it from the
        // loader's children, or the loop would not end.
        while (loader.transform.childCount > 0)
        {
            loader.transform.GetChild(0).SetParent(null);
        }
        // The loader is empty by now; destroying it any earlier would take the whole scene with
        // it.
        Object.DestroyImmediate(loader);
    }

    static void BuildMenu()
    {
        GameObject camera = Go("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<BlurOptimized>();
        camera.AddComponent<Animator>();
        camera.AddComponent<PlayIntro>();
        Go("GBNHZshow").AddComponent<GBNHZshow>();
        GameObject menu = Go("Menu");
        menu.AddComponent<Canvas>();
        menu.AddComponent<LANRIDORMenu>();
        menu.AddComponent<MenuManager>();
        Btn(menu, "Play");
        Btn(menu, "MoreGames");
        Btn(menu, "YouTube").AddComponent<ButtonYouTube>();
    }

    /// <summary>
    /// Positions are local to the parent, since the parent is set without keeping world position;
    /// active is applied last, so an object made with active false stays asleep when the loader
    /// wakes.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent((parent ?? loader).transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        return Go(name, parent, active: false);
    }

    static Image Img(GameObject parent, string name, bool active = true)
    {
        return Go(name, parent, active: active).AddComponent<Image>();
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Returns the GameObject rather than the Button so callers can add behaviour to it, as
    /// BuildMenu does with ButtonYouTube.
    /// </summary>
    static GameObject Btn(GameObject parent, string name, bool active = true)
    {
        GameObject go = Img(parent, name, active).gameObject;
        go.AddComponent<Button>();
        return go;
    }

    static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Sound(GameObject parent, string name)
    {
        return Go(name, parent).AddComponent<AudioSource>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
