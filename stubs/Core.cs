// Stands in for the Unity engine's objects, lifecycle, frames and coroutines so that the game's
// scripts build and run here. It is not Unity's code: only the members the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && this == null;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only the root object is copied here: children are left out and each component is a
        /// member-by-member copy, unlike Unity, which clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                copy.Attach(component.CopyFor(copy));
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => StandIn.doomed.Add((GameObject)obj);

        /// <summary>
        /// Passing a component throws an InvalidCastException in this stub, unlike Unity, which
        /// destroys just that component.
        /// </summary>
        public static void DestroyImmediate(Object obj) => StandIn.Kill((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object =>
            StandIn.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            StandIn.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Activate(!was);
        }

        /// <summary>Runs Awake and OnEnable (or OnDisable) down the hierarchy when activeInHierarchy changes.</summary>
        internal void Activate(bool on)
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
            {
                if (on) behaviour.Wake();
                else if (behaviour.enabled) behaviour.Send("OnDisable");
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
            }
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is Behaviour behaviour) behaviour.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string value) =>
            StandIn.objects.Where(g => g.activeInHierarchy && g.tag == value).ToArray();

        /// <summary>Calls the named method on every MonoBehaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A message with no receiver is ignored here, unlike Unity, whose default logs an
            // error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found is not null) return found;
            }
            return default;
        }

        public bool CompareTag(string value) => gameObject.CompareTag(value);

        internal virtual Component CopyFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool Runs => _enabled && !_destroyed && gameObject.activeInHierarchy;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (_enabled) Send("OnEnable");
        }

        /// <summary>Unity's messages are private methods found by name.</summary>
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal override Component CopyFor(GameObject owner)
        {
            var copy = (Behaviour)base.CopyFor(owner);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            StandIn.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => coroutine.done = true;
    }

    public sealed class Transform : Component
    {
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => _parent; set => SetParent(value); }
        private Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent is null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition);
            set => _localPosition = _parent is null ? value : Vector3.Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>Keeps the world pose: the local values change to match the new parent.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
            localScale = newParent is null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
            if (wasActive != gameObject.activeInHierarchy) gameObject.Activate(!wasActive);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public sealed class Coroutine
    {
        private readonly MonoBehaviour _owner;
        private readonly IEnumerator _routine;
        private int _resumeFrame;
        private float _resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        /// <summary>Moves on once its wait is over: null waits one frame, WaitForSeconds game time.</summary>
        internal void Step()
        {
            if (done || StandIn.frameCount < _resumeFrame || Time.time < _resumeTime) return;
            if (_owner._destroyed || !_owner.gameObject.activeInHierarchy || !_routine.MoveNext())
            {
                done = true;
                return;
            }
            _resumeFrame = StandIn.frameCount + 1;
            // Any yielded value other than WaitForSeconds waits one frame here, so a yielded
            // Coroutine is not waited on to finish, unlike Unity.
            _resumeTime = _routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The stand-in's own calls, made by the host in the engine's place: frames, input, the scene
    /// loader's field setting, and emptying the scene. Unity has no such class.
    /// </summary>
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int frameCount;

        /// <summary>One frame: Start where due, every Update, the coroutines, then the frame's Destroy calls.</summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Behaviour[] live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToArray();
            foreach (Behaviour behaviour in live.Where(b => !b.started && b.Runs))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            // Only Start and Update are sent; FixedUpdate and LateUpdate never run here, unlike
            // Unity.
            foreach (Behaviour behaviour in live.Where(b => b.started && b.Runs)) behaviour.Send("Update");
            foreach (Coroutine coroutine in routines.ToArray()) coroutine.Step();
            routines.RemoveAll(c => c.done);
            foreach (GameObject gameObject in doomed.ToArray()) Kill(gameObject);
            doomed.Clear();
        }

        internal static void Kill(GameObject gameObject)
        {
            if (gameObject._destroyed) return;
            foreach (Transform child in gameObject.transform.children.ToArray()) Kill(child.gameObject);
            bool live = gameObject.activeInHierarchy;
            foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().Where(b => b.awoken))
            {
                if (live && behaviour.enabled) behaviour.Send("OnDisable");
                behaviour.Send("OnDestroy");
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            gameObject._destroyed = true;
            gameObject.components.ForEach(c => c._destroyed = true);
            objects.Remove(gameObject);
        }

        /// <summary>Performs (press) or cancels (release) each enabled action bound to the path, such as "&lt;Mouse&gt;/rightButton".</summary>
        public static void Press(string bindingPath) => InputSystem.InputAction.Trigger(bindingPath, true);
        public static void Release(string bindingPath) => InputSystem.InputAction.Trigger(bindingPath, false);

        public static void SetMouse(Vector2 position) => InputSystem.Mouse.current.position.value = position;

        /// <summary>Sets a serialized field, private or not, as the scene loader does.</summary>
        public static void Set(object target, string field, object value)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
        }

        /// <summary>Empties the scene and resets the clock and the input.</summary>
        public static void Clear()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            InputSystem.InputAction.all.Clear();
            frameCount = 0;
            Time.time = Time.deltaTime = 0f;
        }
    }
}
