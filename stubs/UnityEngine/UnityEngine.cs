// Stand-in for the Unity engine (not served here): the UnityEngine members this project calls, and the engine's
// own part in their plainest working form: Awake and OnEnable on AddComponent, one frame step (EngineLoop.Step) in
// place of the player loop, Instantiate of a hierarchy, Destroy, Camera.main. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public string name;

        public static implicit operator bool(Object obj) {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            if (!a || !b) {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return other is Object obj ? this == obj : other == null && !this;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Awake runs on every copied component, script or not and even in inactive copies, and
        /// OnEnable never runs here, while Unity calls Awake and OnEnable only on scripts of active
        /// copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneInto(map);
            copy.transform.SetParent(parent);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
                if (pair.Value is Component component) {
                    component.RemapReferences(map);
                }
            }
            foreach (Component component in map.Values.OfType<Component>().ToArray()) {
                component.Call("Awake");
            }
            return (T)map[original];
        }

        /// <summary>
        /// Destruction is immediate in this stub, whereas Unity's Destroy takes effect only after
        /// the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) {
            if (!obj) {
                return;
            }
            if (obj is GameObject gameObject) {
                gameObject.transform.SetParent(null);
                gameObject.DestroyHierarchy();
            } else if (obj is Component component) {
                component.gameObject.components.Remove(component);
                component.Destroyed();
            }
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive GameObjects and disabled components are returned too, unlike Unity's
        /// FindObjectsOfType, which skips inactive objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return GameObject.all.ToArray().SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object") {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable message reaches the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) {
            active = value;
        }

        /// <summary>
        /// Awake and OnEnable run even on an inactive object, whereas Unity holds both back until
        /// it becomes active.
        /// </summary>
        public T AddComponent<T>() where T : Component {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            component.Call("Awake");
            component.Call("OnEnable");
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        internal GameObject CloneInto(Dictionary<Object, Object> map) {
            var copy = new GameObject(name) { tag = tag, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => !(c is Transform))) {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.CloneInto(map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        internal void DestroyHierarchy() {
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.DestroyHierarchy();
            }
            foreach (Component component in components.ToArray()) {
                component.Destroyed();
            }
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone() {
            return (Component)MemberwiseClone();
        }

        internal void RemapReferences(Dictionary<Object, Object> map) {
            for (Type type = GetType(); type != typeof(Object); type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (field.GetValue(this) is Object value && map.TryGetValue(value, out Object copy)) {
                        field.SetValue(this, copy);
                    }
                }
            }
        }

        internal virtual void Destroyed() {
            destroyed = true;
        }

        // Runs a Unity message such as Awake or Update when this component's class declares it.
        internal void Call(string message) {
            MethodInfo method;
            lock (messages) {
                if (!messages.TryGetValue((GetType(), message), out method)) {
                    for (Type type = GetType(); method == null && type != typeof(Component); type = type.BaseType) {
                        method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    }
                    messages[(GetType(), message)] = method;
                }
            }
            try {
                method?.Invoke(this, null);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field in this stub: moving a parent leaves its children where they are, while
        /// Unity derives a child's world position from its parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; private set; }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// Setting enabled only changes the flag here, whereas Unity sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            var coroutine = new Coroutine { routine = routine, owner = this };
            if (coroutine.Step()) {
                EngineLoop.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) {
            EngineLoop.coroutines.Remove(routine);
        }

        internal override void Destroyed() {
            if (!destroyed) {
                Call("OnDisable");
                Call("OnDestroy");
            }
            EngineLoop.coroutines.RemoveAll(c => c.owner == this);
            base.Destroyed();
        }
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal MonoBehaviour owner;

        internal bool Step() {
            try {
                return routine.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                return false;
            }
        }
    }

    // The player loop of the stand-in: each Step is one frame on the calling thread, which becomes the main thread.
    public static class EngineLoop {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly MainThreadContext context = new MainThreadContext();
        private static bool initialized;

        public static void Step() {
            SynchronizationContext.SetSynchronizationContext(context);
            if (!initialized) {
                initialized = true;
                RunInitializeOnLoadMethods();
            }
            context.RunPosted();
            foreach (GameObject gameObject in GameObject.all.ToArray()) {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
                    if (!behaviour.destroyed && behaviour.enabled && gameObject.activeInHierarchy) {
                        if (!behaviour.started) {
                            behaviour.started = true;
                            behaviour.Call("Start");
                        }
                        behaviour.Call("Update");
                    }
                }
            }
            // Each coroutine advances one MoveNext per Step whatever it yielded, unlike Unity,
            // which honours yield instructions such as WaitForSeconds and waits on nested
            // coroutines.
            foreach (Coroutine coroutine in coroutines.ToArray()) {
                if (coroutines.Contains(coroutine) && !coroutine.Step()) {
                    coroutines.Remove(coroutine);
                }
            }
        }

        /// <summary>
        /// Every such method runs on the first Step whatever RuntimeInitializeLoadType it names,
        /// unlike Unity, which runs each at the load stage it names.
        /// </summary>
        private static void RunInitializeOnLoadMethods() {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == "UnityEngine")) {
                    continue;
                }
                foreach (MethodInfo method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) {
                        method.Invoke(null, null);
                    }
                }
            }
        }

        private class MainThreadContext : SynchronizationContext {
            private readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) {
                lock (posted) {
                    posted.Enqueue((callback, state));
                }
            }

            internal void RunPosted() {
                (SendOrPostCallback, object)[] work;
                lock (posted) {
                    work = posted.ToArray();
                    posted.Clear();
                }
                foreach ((SendOrPostCallback callback, object state) in work) {
                    try {
                        callback(state);
                    } catch (Exception e) {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public enum RuntimeInitializeLoadType {
        AfterSceneLoad,
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
