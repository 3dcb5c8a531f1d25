// Stand-ins for Unity's Component, Behaviour and MonoBehaviour: messages found by name, coroutines and InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        /// <summary>
        /// Read-only here, unlike Unity, where Component.tag can also be set and changes the tag of
        /// the GameObject.
        /// </summary>
        public string tag => gameObject.tag;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        internal override void DestroyNow()
        {
            if (this is Transform)
            {
                Console.WriteLine("Can't destroy Transform component of '" + name + "'.");
                return;
            }
            if (this is MonoBehaviour b && gameObject.activeInHierarchy)
            {
                b.Deactivate();
            }
            gameObject.components.Remove(this);
            Dispose();
        }

        internal virtual void Dispose()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    {
                        b.Send(value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Send(methodName) is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        internal void Activate()
        {
            if (!awoken && !destroyed && gameObject.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && awoken && !destroyed && gameObject.activeInHierarchy)
            {
                Send("OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (awoken && enabled)
            {
                Send("OnDisable");
            }
            StopCoroutines();
        }

        void StopCoroutines()
        {
            foreach (Coroutine coroutine in PlayerLoop.coroutines.Where(c => ReferenceEquals(c.owner, this)).ToList())
            {
                coroutine.Stop();
            }
        }

        internal override void Dispose()
        {
            base.Dispose();
            all.Remove(this);
            StopCoroutines();
        }

        internal object Send(string message, object argument = null)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(flags).FirstOrDefault(m => m.Name == message);
                }
                methods[(type, message)] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                PlayerLoop.LogException(e);
                return null;
            }
        }
    }
}
