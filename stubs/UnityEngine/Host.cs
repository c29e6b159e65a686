// The engine's stand-in (not the engine): the player loop and the host's side of it (the build's
// scene list, frames, the mouse, focus), with Time, Input, Screen,
// Camera, Debug, Application and SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
        static Collider2D pressed;
        internal static int frameCount, pendingScene = -1;

        /// <summary>The build's scene list: a builder for each index.</summary>
        public static Action[] Scenes = new Action[0];
        public static bool Quit;

        /// <summary>Destroys every object and builds scene index.</summary>
        public static void LoadScene(int index)
        {
            foreach (var go in objects.ToArray()) DestroyNow(go);
            prefabs.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            Scenes[index]();
        }

        /// <summary>Takes a built object out of the scene as an asset; Resources.Load finds it under path.</summary>
        public static GameObject Prefab(GameObject go, string path = null)
        {
            foreach (var t in go.transform.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
            if (path != null) prefabs[path] = go;
            return go;
        }

        public static void Run(float seconds)
        {
            for (var t = 0f; t < seconds && !Quit; t += 1 / 60f) Frame();
        }

        public static void Frame(float step = 1 / 60f)
        {
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += step;
            var live = Behaviours();
            // Awake runs here, at the first frame that finds the object active in the scene; Unity
            // instead calls Awake inside Instantiate or AddComponent when the object is active.
            foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in live.Where(b => !b.started && b.enabled)) { b.started = true; Call(b, "Start"); }
            MouseClick();
            Triggers();
            foreach (var b in Behaviours().Where(b => b.started && b.enabled)) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.target) Call(i.target, i.method);
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.Ready) co.Step();
            }
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene >= 0) LoadScene(pendingScene);
            pendingScene = -1;
        }

        public static void MouseDown(Vector2 position) { Input.mousePosition = position; Input.downFrame = frameCount + 1; }
        public static void MouseMove(Vector2 position) => Input.mousePosition = position;
        public static void MouseUp(Vector2 position) { Input.mousePosition = position; Input.upFrame = frameCount + 1; }

        public static void Focus(bool focus)
        {
            foreach (var go in objects.Where(o => o.activeInHierarchy).ToList()) Send(go, "OnApplicationFocus", focus);
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // A click released over the collider it was pressed on.
        static void MouseClick()
        {
            if (Input.GetMouseButtonDown(0)) pressed = ColliderAt(Input.mousePosition);
            if (Input.GetMouseButtonUp(0) && pressed && ColliderAt(Input.mousePosition) == pressed) Send(pressed.gameObject, "OnMouseUpAsButton");
        }

        static Collider2D ColliderAt(Vector3 screen)
        {
            var camera = Camera.main;
            if (!camera) return null;
            var p = camera.ScreenToWorldPoint(screen);
            return Colliders().LastOrDefault(c => c.Overlaps(p, Vector2.zero));
        }

        static IEnumerable<Collider2D> Colliders() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled);

        // Boxes that begin to overlap get OnTriggerEnter2D, boxes that still do OnTriggerStay2D, on both objects.
        static void Triggers()
        {
            var all = Colliders().ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (var i = 0; i < all.Count; i++)
                for (var j = i + 1; j < all.Count; j++)
                    if (all[i].Overlaps(all[j].transform.position, all[j].size)) now.Add((all[i], all[j]));
            foreach (var (a, b) in now)
            {
                var message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                // Each side while both are still active: an object the first message pooled gets no second.
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                    if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Send(self.gameObject, message, other);
            }
            touching = now;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            return m;
        }

        static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static bool Send(GameObject go, string name, object arg = null)
        {
            var receivers = go.components.OfType<MonoBehaviour>().Where(b => Method(b.GetType(), name) != null).ToList();
            foreach (var b in receivers) Call(b, name, arg);
            return receivers.Count > 0;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.transform.SetParent(null);
            objects.Remove(go);
            foreach (var component in go.components) component.destroyed = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        internal static int downFrame = -1, upFrame = -1;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button is reported; Unity also answers for buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == Host.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && upFrame == Host.frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, where Unity reports the current window or display.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    /// <summary>An orthographic camera: screen pixels to world units and back.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 4;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// The camera's rotation is ignored, which Unity's ScreenToWorldPoint applies.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position +
            new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var d = w - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Unlike a Unity player, the process keeps running: only Host.Run stops, at its next loop
        /// check.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.Quit = true;
        }

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadScene(int index) => Host.pendingScene = index;
    }
}
