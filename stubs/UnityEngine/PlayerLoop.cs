// Stand-in for Unity's player loop and the small engine services around it (Time, WaitForSeconds,
// AsyncOperation, Application, Debug, PlayerPrefs): PlayerLoop.Run is the host's start, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            int frame;
            double wakeAt;

            internal bool Ready => PlayerLoop.frame > frame && Time.time + 1e-4 >= wakeAt;

            internal void Step()
            {
                bool more;
                try
                {
                    more = body.MoveNext();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: " + e);
                    more = false;
                }
                if (!more)
                {
                    routines.Remove(this);
                    return;
                }
                frame = PlayerLoop.frame;
                // Only WaitForSeconds delays a routine here. Any other yielded value, an
                // AsyncOperation or a nested IEnumerator included, resumes on the next frame.
                // Unity instead waits until the operation is done, or runs the nested routine to
                // its end first.
                wakeAt = body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            }
        }

        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int frame;

        // Runs frames of 0.02 s of real time until seconds have passed.
        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / 0.02f)); i > 0; i--)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Action[] queued = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in queued)
            {
                a();
            }
            MonoBehaviour[] scripts = GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started && Live(s)))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in scripts.Where(s => s.started && Live(s)))
            {
                Call(s, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && r.Ready)
                {
                    r.Step();
                }
            }
            foreach (MonoBehaviour s in scripts.Where(s => s.started && Live(s)))
            {
                Call(s, "LateUpdate");
            }
            // The physics step and the contact messages come after LateUpdate here, and no
            // FixedUpdate message is ever sent. Unity runs its physics, FixedUpdate and the
            // trigger and collision messages before Update.
            foreach (Component c in GameObject.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()))
            {
                c.EngineStep(Time.deltaTime);
            }
            Contacts();
            foreach (var d in destroys.ToArray().Where(d => Time.time + 1e-4 >= d.at))
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static bool Live(Behaviour b) => !b.isDestroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Trigger and collision messages for every pair of colliders that starts or stops overlapping.
        static void Contacts()
        {
            Collider[] live = Physics.Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    if (live[i].Overlaps(live[j]))
                    {
                        now.Add((live[i], live[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)))
            {
                // Trigger messages go out here even when neither object has a Rigidbody, unlike
                // Unity, which needs a Rigidbody on at least one side. There are no Stay messages
                // and no OnCollisionExit, both of which Unity sends.
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
                else if (a.Moving || b.Moving)
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // Awake the first time the object is active, then OnEnable, through the active part of its hierarchy.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                Wake(b);
            }
            foreach (Transform child in g.transform)
            {
                Wake(child.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.isDestroyed && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        // OnDisable for the enabled scripts that an object turned off takes down with it.
        internal static void Sleep(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
            {
                Call(b, "OnDisable");
            }
            foreach (Transform child in g.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Sleep(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy here, unlike Unity, which sends these
        /// messages to the scripts it destroys.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            obj.isDestroyed = true;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform)
                {
                    DestroyNow(child.gameObject);
                }
                g.components.ForEach(c => c.isDestroyed = true);
                g.transform.Link(null);
                GameObject.all.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            routines.RemoveAll(r => r.owner.isDestroyed);
        }

        // Messages are found by name on the script's class and its bases, private ones too.
        internal static void Call(MonoBehaviour b, string message, object arg = null)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                if (m == null)
                {
                    continue;
                }
                try
                {
                    m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    // As in Unity, a script's exception is logged and the frame goes on.
                    Console.WriteLine("Exception: " + e.InnerException);
                }
                return;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        internal static double time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        // No browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // Int and string keys; Save writes them to a file in the working folder, read back by the next process.
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values => values ??= !System.IO.File.Exists(File) ? new Dictionary<string, object>() :
            System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1] == "i" ? (object)int.Parse(p[2]) : p[2]);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void DeleteAll() => Values.Clear();

        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
    }
}
