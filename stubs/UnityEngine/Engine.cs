// Stand-in for Unity: objects, components and the frame loop that the host part steps. It is
// written from what the scripts of src/ call, not from Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Removes a GameObject at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // In this stub, only a GameObject is ever removed; a component passed in is ignored,
            // unlike Unity, where Destroy removes that component from its object.
            if (obj is GameObject go) Engine.destroyed.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// In this stub, only the flag changes, whereas Unity also sends OnEnable or OnDisable to
        /// the object's scripts when its active state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// In this stub, a name containing slashes must equal one object's name exactly, unlike
        /// Unity's Find, which reads such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position in the world; children move with their parent.</summary>
    public class Transform : Component
    {
        private Vector3 worldPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var shift = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += shift;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void DetachChildren()
        {
            foreach (var child in children.ToList()) child.parent = null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The frame loop: Awake, OnLevelWasLoaded after a load, Start, the physics steps that are due
    /// (FixedUpdate, the 2D overlaps), Update, the coroutines that are due, then the frame's
    /// destroys and scene load.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool levelLoaded;
        private static int frame;
        private static double physicsDue;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        /// <summary>Steps the frames that make up the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0 && !Application.quitRequested; i--) Frame();
        }

        public static void Frame() => Frame(Step);

        /// <summary>A frame of the given length; a frame shorter than Step may have no physics step.</summary>
        public static void Frame(float length)
        {
            SceneManager.LoadPending();
            frame++;
            Time.deltaTime = length * Time.timeScale;
            Time.now += Time.deltaTime;
            physicsDue += Time.deltaTime;

            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (levelLoaded)
            {
                levelLoaded = false;
                foreach (var b in behaviours) Send(b, "OnLevelWasLoaded", SceneManager.GetActiveScene().buildIndex);
            }
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Send(b, "Start");
            }

            // Physics steps by Step for each whole Step of scaled time; none while time is stopped.
            for (float scaled = Time.deltaTime; physicsDue > Step - 1e-6; physicsDue -= Step)
            {
                Time.deltaTime = Step;
                foreach (var b in Behaviours().Where(b => b.started)) Send(b, "FixedUpdate");
                Overlaps();
                Time.deltaTime = scaled;
            }
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");
            RunRoutines();

            foreach (var go in destroyed.ToList()) Remove(go);
            destroyed.Clear();
            Input.down.Clear();
            SceneManager.LoadPending();
        }

        /// <summary>Empties the world and resets time and input.</summary>
        public static void Reset()
        {
            Clear();
            Time.now = physicsDue = 0;
            Time.timeScale = 1f;
            Input.down.Clear();
            Input.horizontal = Input.vertical = 0;
            Input.jump = Application.quitRequested = levelLoaded = false;
        }

        internal static void Clear()
        {
            foreach (var go in objects.ToList()) Remove(go);
            routines.Clear();
            touching.Clear();
        }

        private static void Remove(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
            go.transform.parent = null;
            // Removal here sends no OnDestroy, unlike Unity, which calls OnDestroy on each script
            // of a destroyed object.
            objects.Remove(go);
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static List<MonoBehaviour> Started(GameObject go) =>
            go.components.OfType<MonoBehaviour>().Where(b => b.started).ToList();

        /// <summary>Calls a message by name, private ones too; the most derived class's comes first.</summary>
        private static void Send(MonoBehaviour b, string message, object argument = null)
        {
            if (!b.gameObject.activeInHierarchy || !objects.Contains(b.gameObject)) return;
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = b.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and goes on with the frame.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        private static void SendToBoth(string message, Collider2D a, Collider2D b, bool collision)
        {
            foreach (var m in Started(a.gameObject)) Send(m, message, collision ? new Collision2D { gameObject = b.gameObject } : b);
            foreach (var m in Started(b.gameObject)) Send(m, message, collision ? new Collision2D { gameObject = a.gameObject } : a);
        }

        /// <summary>Each enabled collider is a box of its size around its position.</summary>
        private static void Overlaps()
        {
            var colliders = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // In this stub, the boxes ignore the transform's scale, and a pair with no
                    // Rigidbody2D still gets messages. In Unity, a collider's size is scaled by
                    // its transform, and trigger and collision messages need a Rigidbody2D on at
                    // least one of the two objects.
                    if (a.gameObject != b.gameObject
                        && Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2
                        && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2)
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)))
                    SendToBoth(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", a, b, !trigger);
                else if (trigger)
                    SendToBoth("OnTriggerStay2D", a, b, false);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                SendToBoth(trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", a, b, !trigger);
            }
            touching = now;
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        private static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
            return true;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        private static void RunRoutines()
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (!objects.Contains(r.owner.gameObject) || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame < frame && Time.now >= r.until - 1e-6 && !Advance(r))
                    routines.Remove(r);
            }
        }
    }
}
