// Stand-in for Unity's player loop: one call runs a frame of Start, FixedUpdate and physics, Update, coroutines, LateUpdate and destroys.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeatRate;
        }

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static bool frameRunning;
        internal static Action endOfFrame;
        static float fixedTimeLeft;

        public static void RunFrame(float unscaledSeconds)
        {
            frameRunning = true;
            Input.NextFrame();
            Time.BeginFrame(unscaledSeconds);
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.awoken)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            fixedTimeLeft += Time.deltaTime;
            // Catch-up steps have no upper bound here, unlike Unity, whose Time.maximumDeltaTime
            // limits how much time one frame may feed into FixedUpdate.
            while (Time.fixedDeltaTime > 0f && fixedTimeLeft >= Time.fixedDeltaTime)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Broadcast("Update");
            foreach (Coroutine coroutine in coroutines.Where(c => !c.endOfFrame).ToList())
            {
                if (coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            RunInvokes();
            Broadcast("LateUpdate");
            foreach (Coroutine coroutine in coroutines.Where(c => c.endOfFrame).ToList())
            {
                coroutine.Step();
            }
            List<Object> destroys = pendingDestroys.ToList();
            pendingDestroys.Clear();
            foreach (Object obj in destroys)
            {
                Object.DestroyImmediate(obj);
            }
            frameRunning = false;
            Action actions = endOfFrame;
            endOfFrame = null;
            actions?.Invoke();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return MonoBehaviour.all.ToList().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.started)
                {
                    b.Send(message);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToList())
            {
                if (!invocation.owner)
                {
                    invokes.Remove(invocation);
                }
                else if (Time.time >= invocation.time)
                {
                    invocation.time += invocation.repeatRate;
                    invocation.owner.Send(invocation.method);
                }
            }
        }

        internal static void LogException(Exception e)
        {
            MethodBase method = new StackTrace(e).GetFrames()
                .Select(f => f.GetMethod())
                .FirstOrDefault(m => m?.DeclaringType != null && !m.DeclaringType.Assembly.GetName().Name.StartsWith("System"));
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (method == null ? "" : " at " + method.DeclaringType + "." + method.Name));
        }
    }

    public static class Time
    {
        internal static bool inFixedStep;
        static float frameDeltaTime;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Reading time during FixedUpdate still gives the frame's time here, whereas Unity returns
        /// fixedTime there.
        /// </summary>
        public static float time { get; private set; }
        /// <summary>
        /// Sums the seconds passed to RunFrame instead of reading a real clock as Unity does.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float unscaledSeconds)
        {
            frameCount++;
            unscaledDeltaTime = unscaledSeconds;
            realtimeSinceStartup += unscaledSeconds;
            frameDeltaTime = unscaledSeconds * timeScale;
            time += frameDeltaTime;
        }
    }

    public enum KeyCode
    {
        P = 112
    }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly System.Collections.IEnumerator routine;
        internal bool endOfFrame;
        bool stopped;
        int resumeFrame;
        float resumeTime;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => !stopped && Time.frameCount >= resumeFrame && Time.time >= resumeTime;

        internal void Step()
        {
            if (stopped || !owner || !owner.gameObject.activeInHierarchy)
            {
                Stop();
                return;
            }
            try
            {
                if (!routine.MoveNext())
                {
                    Stop();
                    return;
                }
            }
            catch (Exception e)
            {
                PlayerLoop.LogException(e);
                Stop();
                return;
            }
            object current = routine.Current;
            endOfFrame = current is WaitForEndOfFrame;
            resumeFrame = Time.frameCount + 1;
            // Any other yielded value, a nested Coroutine included, resumes on the next frame
            // here, whereas Unity waits for a yielded coroutine to finish.
            resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        internal void Stop()
        {
            stopped = true;
            PlayerLoop.coroutines.Remove(this);
        }
    }
}
