// Stand-in for the Unity engine's player loop: the build list, scene loads at the end of a frame,
// Awake/OnEnable/Start/Update/OnDisable, messages, Invokes and coroutines on scaled time. The
// example registers its scene builders here and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const double frameLength = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int loaded = -1, pending = -1;
        static bool loading;
        static double now;

        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal IEnumerator routine;
            internal double due;
            internal float rate;
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float rate) =>
            timers.Add(new Timer { owner = owner, method = method, due = now + delay, rate = rate });

        // Runs a coroutine to its next yield; it waits for its WaitForSeconds, or else one frame.
        internal static void Step(Timer timer)
        {
            timers.Remove(timer);
            if (timer.routine.MoveNext())
            {
                timer.due = now + (timer.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
                timers.Add(timer);
            }
        }

        internal static IEnumerable<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Only Start and Update are sent each frame; Unity also sends FixedUpdate and LateUpdate.
        /// </summary>
        internal static void Frame()
        {
            // deltaTime is always 0.02 times timeScale here, where Unity measures each frame's
            // real length.
            Time.deltaTime = (float)(frameLength * Time.timeScale);
            now += frameLength * Time.timeScale;
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.running && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.running && script.started)
                {
                    Send(script, "Update");
                }
            }
            foreach (Timer timer in timers.Where(t => t.due <= now + 1e-6 && (t.routine != null || Time.timeScale > 0)).OrderBy(t => t.due).ToList())
            {
                if (!timers.Contains(timer)) continue;
                if (timer.routine != null)
                {
                    Step(timer);
                    continue;
                }
                if (timer.rate < 0) timers.Remove(timer);
                else timer.due += timer.rate;
                Send(timer.owner, timer.method);
            }
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        /// <summary>
        /// Scripts of the unloaded scene get OnDisable only; Unity also sends OnDestroy to the
        /// objects of a scene it unloads.
        /// </summary>
        static void Load(int index)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.running))
            {
                script.running = false;
                Send(script, "OnDisable");
            }
            objects.Clear();
            timers.Clear();
            loaded = index;
            loading = true;
            scenes[index].build();
            loading = false;
            foreach (GameObject o in objects.ToList())
            {
                Refresh(o, false);
            }
        }

        // Brings the scripts of an object (and, deep, of its children) in line with its active
        // and enabled state: Awake once, then OnEnable or OnDisable as it changes.
        internal static void Refresh(GameObject o, bool deep)
        {
            if (loading) return;
            foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (o.activeInHierarchy && !script.awoken)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
                bool on = o.activeInHierarchy && script.enabled;
                if (on && !script.running)
                {
                    script.running = true;
                    Send(script, "OnEnable");
                }
                else if (!on && script.running)
                {
                    script.running = false;
                    Send(script, "OnDisable");
                }
                if (!o.activeInHierarchy)
                {
                    timers.RemoveAll(t => t.owner == script && t.routine != null);
                }
            }
            for (int i = 0; deep && i < o.transform.childCount; i++)
            {
                Refresh(o.transform.GetChild(i).gameObject, true);
            }
        }

        // Calls a method by name whatever its access; a string value is converted to its parameter.
        internal static bool Send(MonoBehaviour target, string method, object value = null)
        {
            (Type, string) key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null) return false;
            ParameterInfo[] parameters = m.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { value is string s ? Convert.ChangeType(s, parameters[0].ParameterType, CultureInfo.InvariantCulture) : value };
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }
}
