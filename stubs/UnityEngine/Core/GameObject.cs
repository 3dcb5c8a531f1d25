// Stand-in for Unity's GameObject: components, activation with Awake/OnEnable/OnDisable, tags, layers and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, where a tag must be defined in the
        /// project's tag manager and setting an undefined one is an error.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// No range check here; Unity accepts only layers 0 to 31 and reports an error for other
        /// values.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            Attach(new Transform());
        }

        GameObject(GameObject source)
        {
            name = source.name;
            tag = source.tag;
            layer = source.layer;
            active = source.active;
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was)
            {
                ActiveChanged(!was);
            }
        }

        internal void ActiveChanged(bool nowActive)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive)
                {
                    b.Activate();
                }
                else
                {
                    b.Deactivate();
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.ActiveChanged(nowActive);
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(require.requiredComponent.IsInstanceOfType))
                {
                    AddComponent(require.requiredComponent);
                }
            }
            // DisallowMultipleComponent is not checked here, so a second instance of such a type
            // is added, where Unity refuses it.
            Component component = (Component)Activator.CreateInstance(componentType, true);
            if (component is Transform t)
            {
                ReplaceTransform(t);
            }
            else
            {
                Attach(component);
            }
            Serializer.ApplyDefaults(component, 0);
            if (component is MonoBehaviour b && activeInHierarchy)
            {
                b.Activate();
            }
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
            if (component is MonoBehaviour b)
            {
                MonoBehaviour.all.Add(b);
            }
        }

        void ReplaceTransform(Transform t)
        {
            Transform old = transform;
            Serializer.CopyFields(old, t, new Dictionary<Object, Object>(), 0);
            t.gameObject = this;
            t.parentTransform = old.parentTransform;
            if (t.parentTransform != null)
            {
                List<Transform> siblings = t.parentTransform.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            t.children.AddRange(old.children);
            foreach (Transform child in t.children)
            {
                child.parentTransform = t;
            }
            components[components.IndexOf(old)] = t;
            transform = t;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                CollectActive(found);
            }
            return found.ToArray();
        }

        void CollectActive<T>(List<T> found)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.active)
                {
                    child.gameObject.CollectActive(found);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in all)
            {
                Transform t = go.transform;
                bool match = go.activeInHierarchy;
                for (int i = path.Length - 1; match && i >= 0; i--)
                {
                    match = t != null && t.name == path[i];
                    t = t?.parent;
                }
                if (match && (path.Length == 1 || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// An undefined tag gives an empty array here, and null from FindGameObjectWithTag, unlike
        /// Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(this);
            map[this] = copy;
            foreach (Component component in components)
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                map[component] = clone;
                copy.Attach(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(map).transform.Link(copy.transform);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (activeInHierarchy)
            {
                ActiveChanged(false);
            }
            transform.Link(null);
            Dispose();
        }

        void Dispose()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Dispose();
            }
            foreach (Component component in components)
            {
                component.Dispose();
            }
            destroyed = true;
            all.Remove(this);
        }
    }
}
