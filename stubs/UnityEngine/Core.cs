// The engine's stand-in (not the engine): objects, components, transforms and behaviours, with only
// the members the game's scripts call. No editor, rendering, audio output or real physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            CloneTree(go, null, map);
            foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            return (T)map[original];
        }

        /// <summary>
        /// The rotation argument is ignored in this stub; Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            (copy as GameObject ?? (copy as Component).gameObject).transform.position = position;
            return copy;
        }

        static void CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name + (parent == null ? "(Clone)" : ""));
            copy.tag = go.tag;
            copy.activeSelf = go.activeSelf;
            map[go] = copy;
            copy.components.Clear();
            foreach (var c in go.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var child in go.transform.children) CloneTree(child.gameObject, copy.transform, map);
        }

        // Copies what the engine would serialize: public fields and the engine's own state; references
        // into the copied tree point at the copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the game's own scripts are skipped, even ones Unity would
                    // copy because they are marked SerializeField.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || t.Assembly == typeof(Object).Assembly)) continue;
                    var v = f.GetValue(from);
                    f.SetValue(to, v is Object o && map.TryGetValue(o, out var m) ? m : v);
                }
        }

        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            components.Add(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
            Host.objects.Add(this);
        }

        /// <summary>
        /// Matches the name only; Unity's GameObject.Find also accepts a path with slashes, such as
        /// "Canvas/score", which here finds nothing.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method of that name on each behaviour of this object, with the argument if it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Host.Send(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || gameObject.activeInHierarchy)
            {
                found.AddRange(gameObject.components.OfType<T>());
                foreach (var child in transform.children) found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines() => Host.coroutines.RemoveAll(co => co.owner == (object)this);

        /// <summary>Calls the method by name once the game's (scaled) time has run on by that many seconds.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            // World position is the parent's position plus the local offset; unlike Unity, no
            // parent rotation or scale is applied, and transforms here have neither.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
        }

        /// <summary>Finds a child by name or by a "a/b" path, inactive children too.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void Translate(Vector3 translation) => localPosition += translation;
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float resumeAt;
        internal int steppedFrame;

        internal bool Ready => routine.Current switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine nested => nested.done,
            _ => steppedFrame < Host.frameCount,
        };

        internal void Step()
        {
            steppedFrame = Host.frameCount;
            done = !routine.MoveNext();
            if (!done && routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
