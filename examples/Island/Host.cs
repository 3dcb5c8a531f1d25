// The host's commands: frames, moves, clicks bound in the scene, keys, axes, and a look at objects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Turns one text command into actions on the running scene and always returns a one-line or
/// multi-line text result.
/// </summary>
public static class IslandHost
{
    /// <summary>
    /// DeclaredOnly makes each type in the chain return only its own members, so Show can walk base
    /// types without listing anything twice.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static string Run(string command)
    {
        // Quoted runs are kept whole with their quotes trimmed, so `move "Main Camera" 1 2 3`
        // gives five tokens. Any other run of non-space characters is one token.
        string[] a = Regex.Matches(command, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        try
        {
            // An empty command or missing arguments make the indexing throw, which the catch below
            // turns into a text result.
            switch (a[0])
            {
                case "wait":
                    // Seconds are turned into 1/30 s frames and rounded, so "wait 0.5" runs 15
                    // frames and "wait 0.01" runs none.
                    int frames = (int)Math.Round(Number(a[1]) * 30);
                    for (int i = 0; i < frames; i++)
                    {
                        PlayerLoop.RunFrame(1f / 30);
                    }
                    return frames + " frames run";
                case "move":
                    Transform t = Find(a[1]).transform;
                    t.position = new Vector3(Number(a[2]), Number(a[3]), Number(a[4]));
                    return a[1] + " moved to " + Format(t.position);
                case "call":
                    return Call(a[1], a[2], a[3], a.Skip(4).ToArray());
                case "key":
                    // Key names are parsed without regard to case.
                    Input.PressKey(Enum.Parse<KeyCode>(a[1], true));
                    return a[1] + " pressed for the next frame";
                case "axis":
                    CrossPlatformInputManager.SetAxisValue(a[1], Number(a[2]));
                    return "axis " + a[1] + " = " + a[2];
                case "show":
                    // With only a path the object is described. Otherwise the third token picks a
                    // component, and any further tokens pick the members to show.
                    return a.Length == 2 ? Describe(Find(a[1])) : Show(Component(Find(a[1]), a[2]), a.Skip(3).ToArray());
                default:
                    return "unknown command " + a[0] + " (wait, move, call, key, axis, show)";
            }
        }
        catch (Exception e)
        {
            // Every failure becomes one line with the exception type, its message and, when known,
            // the method that threw.
            return e.GetType().Name + ": " + e.Message + (e.TargetSite == null ? "" : " at " + e.TargetSite.DeclaringType + "." + e.TargetSite.Name);
        }
    }

    static float Number(string s)
    {
        // The invariant culture makes "0.5" parse the same way on any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static GameObject Find(string path)
    {
        return TryFind(path) ?? throw new ArgumentException("no object " + path + " in the scene");
    }

    /// <summary>
    /// The first path segment must equal a root's name. The rest is passed to Transform.Find, so
    /// "FPSController/Main Camera" reaches the camera. Roots sharing a name are tried in order, and
    /// null is returned if none matches.
    /// </summary>
    static GameObject TryFind(string path)
    {
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects().Where(r => r.name == parts[0]))
        {
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// "GameObject" selects the object itself. Otherwise the first component whose type or any base
    /// type has that simple name wins, so "Collider" matches a BoxCollider.
    /// </summary>
    static object Component(GameObject go, string type)
    {
        if (type == "GameObject")
        {
            return go;
        }
        return go.GetComponents<Component>().FirstOrDefault(c => IsA(c.GetType(), type)) ?? throw new ArgumentException("no " + type + " on " + go.name);
    }

    /// <summary>
    /// Walks BaseType until null, comparing simple names only.
    /// </summary>
    static bool IsA(Type t, string name)
    {
        return t != null && (t.Name == name || IsA(t.BaseType, name));
    }

    /// <summary>
    /// Tries each public, non-generic overload with the right argument count and calls the first
    /// one whose arguments all convert.
    /// </summary>
    static string Call(string path, string type, string method, string[] args)
    {
        object target = Component(Find(path), type);
        foreach (MethodInfo m in target.GetType().GetMethods().Where(m => m.Name == method && !m.IsGenericMethod && m.GetParameters().Length == args.Length))
        {
            ParameterInfo[] p = m.GetParameters();
            object[] values = new object[args.Length];
            bool fits = true;
            for (int i = 0; i < args.Length && fits; i++)
            {
                fits = Convert(args[i], p[i].ParameterType, out values[i]);
            }
            if (!fits)
            {
                continue;
            }
            // With DoNotWrapExceptions, the catch in Run reports the invoked method's own
            // exception instead of a TargetInvocationException.
            object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
            // A returned IEnumerator is started as a coroutine on the target rather than
            // formatted.
            if (result is IEnumerator routine)
            {
                ((MonoBehaviour)target).StartCoroutine(routine);
                return "started coroutine " + type + "." + method;
            }
            return m.ReturnType == typeof(void) ? "called " + type + "." + method : type + "." + method + " returned " + Format(result);
        }
        throw new ArgumentException("no public " + type + "." + method + " taking " + string.Join(", ", args));
    }

    /// <summary>
    /// Returns false when the text cannot become the parameter type, so Call moves on to the next
    /// overload.
    /// </summary>
    static bool Convert(string s, Type type, out object value)
    {
        value = null;
        if (s == "null")
        {
            // "null" is accepted only for reference types.
            return !type.IsValueType;
        }
        if (type == typeof(string))
        {
            value = s;
        }
        else if (type.IsEnum && !char.IsDigit(s[0]) && Enum.TryParse(type, s, true, out object e))
        {
            value = e;
        }
        else if (type == typeof(int) && int.TryParse(s, out int i))
        {
            value = i;
        }
        else if (type == typeof(float) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            value = f;
        }
        else if (type == typeof(bool) && bool.TryParse(s, out bool b))
        {
            value = b;
        }
        else if (type == typeof(GameObject))
        {
            // GameObject and Component parameters take a scene path. A path that does not resolve
            // leaves value null, and the conversion fails.
            value = TryFind(s);
        }
        else if (typeof(Component).IsAssignableFrom(type))
        {
            value = TryFind(s)?.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
        }
        return value != null;
    }

    static string Describe(GameObject go)
    {
        Transform t = go.transform;
        return go.name + ": active " + go.activeSelf + ", in hierarchy " + go.activeInHierarchy + ", tag " + go.tag + ", layer " + go.layer
            + ", position " + Format(t.position) + "\n  components: " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name))
            + "\n  children: " + string.Join(", ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name));
    }

    /// <summary>
    /// Walks from the runtime type up to, but not including, the Unity base types. Each base type's
    /// members are inserted at the front, so inherited members are listed first. Without names it
    /// lists public fields and public readable non-indexed properties; with names it matches any
    /// declared member, private ones included.
    /// </summary>
    static string Show(object target, string[] names)
    {
        List<MemberInfo> members = new List<MemberInfo>();
        for (Type t = target.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(UnityEngine.Object); t = t.BaseType)
        {
            members.InsertRange(0, t.GetFields(Members).Concat<MemberInfo>(t.GetProperties(Members)).Where(m => names.Length > 0 ? names.Contains(m.Name)
                : m is FieldInfo f ? f.IsPublic : m is PropertyInfo p && p.GetMethod != null && p.GetMethod.IsPublic && p.GetIndexParameters().Length == 0));
        }
        // enabled is declared on Behaviour, which the walk stops at, so it is added separately at
        // the end.
        if (target is Behaviour && (names.Length == 0 || names.Contains("enabled")))
        {
            members.Add(typeof(Behaviour).GetProperty("enabled"));
        }
        return members.Count == 0 ? "no member " + string.Join(", ", names) + " on " + target.GetType().Name
            : string.Join("\n", members.Select(m => m.Name + " = " + Value(m, target)));
    }

    /// <summary>
    /// A field or getter that throws shows as its exception type name instead of failing the whole
    /// listing.
    /// </summary>
    static string Value(MemberInfo m, object target)
    {
        try
        {
            return Format(m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
        catch (Exception e)
        {
            return e.GetType().Name;
        }
    }

    /// <summary>
    /// The order of cases matters. InventoryItem comes before UnityEngine.Object, and string and
    /// IDictionary come before IEnumerable, since each would otherwise be caught by the broader
    /// case. The == null checks use Unity's equality, so destroyed objects print as "null".
    /// </summary>
    public static string Format(object v)
    {
        switch (v)
        {
            case null:
                return "null";
            case InventoryItem item:
                return item == null ? "null" : item.type + " x" + item.count;
            case UnityEngine.Object o:
                return o == null ? "null" : o.name;
            case string s:
                return "\"" + s.TrimEnd().Replace("\n", "\\n") + "\"";
            case float f:
                // Floats keep up to three decimals, so 1.23456 prints as "1.235" and 2 prints as
                // "2".
                return f.ToString("0.###", CultureInfo.InvariantCulture);
            case Vector3 p:
                return "(" + Format(p.x) + ", " + Format(p.y) + ", " + Format(p.z) + ")";
            case Quaternion q:
                return Format(q.eulerAngles);
            case Color c:
                return "RGBA(" + Format(c.r) + ", " + Format(c.g) + ", " + Format(c.b) + ", " + Format(c.a) + ")";
            case UnityEngine.UI.ColorBlock b:
                return "{normalColor: " + Format(b.normalColor) + ", highlightedColor: " + Format(b.highlightedColor) + "}";
            case CraftingIngredient i:
                return i.type + " x" + i.count;
            case IDictionary d:
                // Dictionary values that are InventoryItems print as their count only.
                return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + (d[k] is InventoryItem i ? i.count.ToString() : Format(d[k])))) + "}";
            case IEnumerable e:
                return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        }
        Type type = v.GetType();
        // Serializable classes are expanded into their public fields, each formatted recursively.
        // Anything else falls back to ToString.
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
        {
            return "{" + string.Join(", ", type.GetFields().Select(f => f.Name + ": " + Format(f.GetValue(v)))) + "}";
        }
        return v.ToString();
    }
}
