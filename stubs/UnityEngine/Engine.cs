// Stand-in of the Unity engine (not the engine): the frame loop that the engine runs for a game's
// scripts, with their messages, coroutines, a plain 2D physics and scene loads. The host (the
// example or a test) starts afresh with Reset and runs frames with Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static List<Action> posted = new List<Action>();
        // The behaviours added while a scene is built; null between loads.
        internal static List<MonoBehaviour> loading;
        private static int frame;
        private static bool endOfFrame;

        /// <summary>
        /// Destroys every object and clears the build list, time and input, as a new start of the program.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Object.Destroy(go);
            coroutines.Clear();
            contacts.Clear();
            posted.Clear();
            SceneManagement.SceneManager.Clear();
            Time.timeScale = 1f;
            Time.time = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = 0f;
            Input.touches.Clear();
            Input.keysDown.Clear();
        }

        /// <summary>
        /// Runs frames of the given length in seconds. Each frame: what was posted (scene loads, SDK
        /// events), Start of new behaviours, FixedUpdate and physics while time runs, Update,
        /// coroutines, OnGUI, then coroutines waiting for the end of the frame.
        /// </summary>
        public static void Run(int frames, float seconds)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                endOfFrame = false;
                Time.fixedDeltaTime = seconds;
                Time.deltaTime = seconds * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.timeSinceLevelLoad += Time.deltaTime;
                Time.realtimeSinceStartup += seconds;
                List<Action> now = posted;
                posted = new List<Action>();
                now.ForEach(a => a());
                foreach (MonoBehaviour b in Live().Where(b => !b.started && Runs(b)))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                if (Time.deltaTime > 0f)
                {
                    Call("FixedUpdate");
                    Physics(Time.deltaTime);
                }
                Call("Update");
                Resume();
                Call("OnGUI");
                endOfFrame = true;
                Resume();
                Input.keysDown.Clear();
                Input.mouseButtonDown = false;
            }
        }

        /// <summary>
        /// Runs an action at the start of the next frame.
        /// </summary>
        internal static void Post(Action action)
        {
            posted.Add(action);
        }

        private static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled).ToList();
        }

        // Checked again at each call, as an earlier call of the frame may have destroyed or hidden it.
        private static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started && Runs(b))) Send(b, message);
        }

        /// <summary>
        /// Calls a message by name, private or public, with its one argument if it takes one.
        /// </summary>
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                methods[(type, message)] = m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m != null)
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (Runs(b)) Send(b, "OnEnable");
        }

        /// <summary>
        /// Destroys every object that DontDestroyOnLoad did not keep, builds the scene, wakes it, then
        /// sends OnLevelWasLoaded to every live behaviour.
        /// </summary>
        internal static void Load(Action build, int index)
        {
            foreach (GameObject go in objects.ToList())
            {
                GameObject root = go;
                while (root.transform.parent != null) root = root.transform.parent.gameObject;
                if (!root.kept) Object.Destroy(go);
            }
            Time.timeSinceLevelLoad = 0f;
            loading = new List<MonoBehaviour>();
            build();
            List<MonoBehaviour> built = loading;
            loading = null;
            foreach (MonoBehaviour b in built.Where(b => b.gameObject.activeInHierarchy)) Enable(b);
            foreach (MonoBehaviour b in Live()) Send(b, "OnLevelWasLoaded", index);
        }

        internal static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            c.atEndOfFrame = endOfFrame;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        private static void Resume()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (c.wait is WaitForEndOfFrame ? endOfFrame && (c.frame < frame || !c.atEndOfFrame) : !endOfFrame && c.frame < frame && Ready(c.wait, c.until))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(object wait, float until)
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= until;
                case WaitUntil w: return w.predicate();
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        /// <summary>
        /// Moves each dynamic body by its velocity, slowed by its drag; then, for each pair of enabled
        /// colliders on active objects within reach of each other, OnTriggerEnter2D on first contact
        /// when one is a trigger, else OnCollisionStay2D each step.
        /// </summary>
        private static void Physics(float dt)
        {
            List<Component> parts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (Rigidbody2D body in parts.OfType<Rigidbody2D>().Where(r => !r.isKinematic))
            {
                body.transform.position += (Vector3)(body.velocity * dt);
                body.velocity = body.velocity * (1f / (1f + dt * body.drag));
            }
            List<Collider2D> colliders = parts.OfType<Collider2D>().ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool touching = a && b && a.enabled && b.enabled
                        && ((Vector2)(a.transform.position - b.transform.position)).magnitude < a.radius + b.radius;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!touching) contacts.Remove((a, b));
                        else if (contacts.Add((a, b)))
                        {
                            a.gameObject.SendMessage("OnTriggerEnter2D", b);
                            b.gameObject.SendMessage("OnTriggerEnter2D", a);
                        }
                    }
                    else if (touching)
                    {
                        a.gameObject.SendMessage("OnCollisionStay2D", new Collision2D { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionStay2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool atEndOfFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
