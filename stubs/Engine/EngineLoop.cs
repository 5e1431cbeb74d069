// Stand-in for the Unity engine's player loop and scene system (UnityEngine, UnityEngine.SceneManagement):
// scenes registered in build order, the lifecycle messages in Unity's order, coroutines, Invoke,
// deferred Destroy, Time and Input. EngineLoop is the host's side: the player program registers the
// scenes, steps the frames and feeds the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const int DontDestroyScene = -1;

        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static List<GameObject> building;
        private static int activeScene;
        private static int pendingScene = -1;
        private static AsyncOperation pendingAsync;
        private static int frame;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(GameObject go, float time)> destroys = new List<(GameObject, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Registers a scene under the next build index; build creates its objects. Awake and OnEnable run
        /// once the whole scene is built.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>
        /// Makes an asset of a root object: it never runs and only serves as the source of Instantiate.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            go.asset = true;
            RemoveRoot(go);
        }

        /// <summary>
        /// Forgets every object, scene, timer and input, as a fresh start of the engine. Random starts
        /// from seed 0, so a fresh start plays the same until the game reseeds it from the clock.
        /// </summary>
        public static void Reset()
        {
            roots.ToList().ForEach(DestroyNow);
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = -1;
            pendingAsync = null;
            activeScene = 0;
            Time.time = 0;
            Random.InitState(0);
            DG.Tweening.DOTween.Clear();
            Physics.Clear();
        }

        public static void Click(Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.mouseDown = true;
            Step();
            Input.mouseDown = false;
        }

        public static void Touch(TouchPhase phase, Vector2 position)
        {
            Input.touch = new Touch { phase = phase, position = position };
            Step();
            Input.touch = null;
        }

        /// <summary>
        /// One frame: scene load, Start, mouse, Update, coroutines and Invoke, tweens, LateUpdate, physics,
        /// then the destroys that are due.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            if (pendingScene >= 0)
            {
                LoadNow(pendingScene);
            }
            if (pendingAsync != null)
            {
                AsyncOperation op = pendingAsync;
                if (op.progress < 0.9f)
                {
                    // Progress here rises by 0.3 a frame, whatever the scene holds. Unity reports
                    // the real loading, though it too holds at 0.9 until allowSceneActivation is
                    // true.
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    pendingAsync = null;
                    LoadNow(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            var behaviours = LiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            if (Input.mouseDown)
            {
                Collider hit = Physics.ColliderAt(Input.mousePosition, true);
                if (hit != null)
                {
                    SendAll(hit.gameObject, "OnMouseDown");
                }
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Runs(b)))
            {
                Send(b, "Update");
            }
            RunCoroutines();
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                {
                    Send(invoke.owner, invoke.method);
                }
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Runs(b)))
            {
                Send(b, "LateUpdate");
            }
            // No FixedUpdate message is sent in this stub. Unity sends it, and steps physics, on
            // its fixed timestep before Update.
            Physics.Step();
            DestroyDue();
        }

        private static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.go);
            }
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.IsLive;
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = index;
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
            }
            return index;
        }

        internal static AsyncOperation RequestAsync(int index)
        {
            // The index is not checked here, so an unknown one fails only when the load runs.
            // Unity logs an error for a scene outside the build settings.
            pendingAsync = new AsyncOperation { scene = index };
            return pendingAsync;
        }

        internal static string ActiveSceneName => scenes.Count > activeScene ? scenes[activeScene].name : "";

        private static void LoadNow(int index)
        {
            pendingScene = -1;
            foreach (GameObject root in roots.Where(r => r.scene != DontDestroyScene).ToList())
            {
                DestroyNow(root);
            }
            activeScene = index;
            building = new List<GameObject>();
            scenes[index].build();
            List<GameObject> built = building;
            building = null;
            foreach (GameObject go in built)
            {
                AddRoot(go);
            }
            foreach (GameObject go in built)
            {
                Activate(go);
            }
            DestroyDue();
        }

        internal static void AddRoot(GameObject go)
        {
            go.scene = activeScene;
            (building ?? roots).Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
            building?.Remove(go);
        }

        internal static bool IsRoot(GameObject go) => roots.Contains(go);

        /// <summary>
        /// The active objects of the loaded scenes, depth first.
        /// </summary>
        internal static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                Walk(root, list);
            }
            return list;
        }

        private static void Walk(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf || go.destroyed)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform)
            {
                Walk(child.gameObject, list);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.IsLive || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.enableSent && go.activeInHierarchy && !b.destroyed)
                {
                    b.enableSent = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform)
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.IsLive || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Transform child in go.transform)
            {
                Deactivate(child.gameObject);
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.enableSent))
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || b.gameObject == null || !b.awoken || !b.gameObject.IsLive || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled != b.enableSent)
            {
                b.enableSent = b.enabled;
                Send(m, b.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(GameObject go, float t)
        {
            if (go != null)
            {
                destroys.Add((go, Time.time + t));
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            Deactivate(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            RemoveRoot(go);
            // No OnDestroy message is sent in this stub. Unity sends it to the scripts of a
            // destroyed object that had been active.
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }

        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(Runs).ToList())
            {
                Send(b, message, args);
            }
        }

        /// <summary>
        /// Calls a message method by name, public or not; an exception is logged and the frame goes on.
        /// </summary>
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[(type, message)] = method;
            }
            try
            {
                return method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.time + time));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, frame = frame };
            c.stack.Push(routine);
            if (Advance(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (c.frame != frame && Ready(c.wait) && !Advance(c))
                {
                    coroutines.Remove(c);
                }
            }
        }

        /// <summary>
        /// Any wait other than an AsyncOperation resumes on the next frame in this stub. A
        /// WaitForSeconds or a yielded Coroutine therefore does not delay as it does in Unity.
        /// </summary>
        private static bool Ready(object wait)
        {
            switch (wait)
            {
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield; false once it has finished.
        /// </summary>
        private static bool Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return false;
                }
                if (!moved)
                {
                    c.stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                }
                else
                {
                    c.wait = top.Current;
                    return true;
                }
            }
            return false;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal int frame;
        internal object wait;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// Every frame lasts exactly 0.02 seconds in this stub, unlike Unity, where deltaTime is
        /// the measured length of the previous frame.
        /// </summary>
        public static float deltaTime => 0.02f;

        public static float time { get; internal set; }

        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static Touch? touch;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button (0) is ever down in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static int touchCount => touch.HasValue ? 1 : 0;

        /// <summary>
        /// The index is ignored here, since at most one touch exists; Unity returns the touch at
        /// that index.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.RequestScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            int index = EngineLoop.SceneIndex(sceneName);
            if (index >= 0)
            {
                EngineLoop.RequestScene(index);
            }
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return EngineLoop.RequestAsync(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineLoop.ActiveSceneName };
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int scene;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }
}
