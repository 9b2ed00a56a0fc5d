// Stands in for Unity's core (UnityEngine): objects, components, messages, coroutines and the frame
// loop. Not the engine: only what the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object reads as null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // Acts at the end of the frame.
        public static void Destroy(Object o) => Engine.doomed.Add(o);

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

        // Active objects only.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unlike Unity, which also copies the children and points references inside the copy
            // at the copies, this copies only the object's own components after its Transform,
            // field by field, and the copy starts active whatever the original.
            foreach (Component c in original.components.Skip(1))
                copy.Add((Component)c.MemberwiseClone());
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool activeSelf = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parentRef is null || transform.parentRef.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        /// <summary>
        /// Awake runs even for an inactive object; Unity waits until the object is first active.
        /// </summary>
        internal Component Add(Component c)
        {
            c.gameObject = this;
            c.started = false;
            components.Add(c);
            // Awake waits while a scene is loading, until the whole scene is built.
            if (Engine.waking != null)
                Engine.waking.Add(c);
            else
                c.Call("Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? Engine.Children(this).Select(g => g.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SendMessage(string methodName, object value)
        {
            // A message that no component answers is skipped silently; Unity's default logs an
            // error.
            foreach (Component c in components.ToArray())
                c.Call(methodName, value);
        }

        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

        // Messages are the scripts' own methods, found by name.
        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(r);
            Engine.Resume(r);
            return r;
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host's side: Step runs one frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static List<Component> waking;
        static int frame;

        internal static IEnumerable<GameObject> Children(GameObject g) => objects.Where(c => ReferenceEquals(c.transform.parentRef, g.transform));

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds game time.
        internal static void Resume(Coroutine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.until = Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in live)
                b.Call("Update");
            // Unity steps physics on its own fixed clock and calls FixedUpdate and LateUpdate;
            // here each body moves once a frame by deltaTime, and neither method is called.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.Simulate();
            foreach (Coroutine r in routines.ToArray())
            {
                // Unity also stops an object's coroutines when the object is deactivated; here
                // only a destroyed owner ends them.
                if (!r.owner)
                    routines.Remove(r);
                else if (routines.Contains(r) && frame > r.frame && Time.time >= r.until)
                    Resume(r);
            }
            // The end of the frame: destroys, input cleared, then a scene load.
            foreach (Object o in doomed.ToArray())
                Kill(o);
            doomed.Clear();
            Input.mouseButton = Input.mouseButtonDown = false;
            Input.keyDown = KeyCode.None;
            SceneManagement.SceneManager.Swap();
        }

        internal static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)o;
            foreach (GameObject child in Children(g).ToArray())
                Kill(child);
            objects.Remove(g);
            g.components.ForEach(k => k.destroyed = true);
        }

        // Builds a scene; Awake runs once every object of it exists.
        internal static void Build(Action build)
        {
            // A kept object takes its children along.
            foreach (GameObject g in objects.Where(g => !g.kept && g.transform.parentRef is null).ToArray())
                Kill(g);
            waking = new List<Component>();
            build();
            List<Component> woken = waking;
            waking = null;
            woken.ForEach(c => c.Call("Awake"));
        }
    }
}
