// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject:
// the fake null of destroyed objects, components on game objects, activation and the messages it sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool _destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = a, bAlive = b;
            if (!aAlive || !bAlive) return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Returns the bare name, whereas Unity's Object.ToString adds the type in parentheses
        /// after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        /// <summary>
        /// Walks up to the root and moves that, and casts any non-GameObject to Component, whereas
        /// Unity acts only on root objects (warning otherwise) and also accepts other Object kinds.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            Engine.SetScene(go, Engine.DontDestroyScene);
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, null, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Engine.Instantiate(original, parent, null, null);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;
        internal Engine.SceneInfo _scene;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this(null)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, Engine.CreationScene, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
            }
        }

        internal GameObject(string name, Engine.SceneInfo scene, bool rect = false)
        {
            this.name = name ?? "New Game Object";
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            _components.Add(transform);
            _scene = scene;
            Engine.All.Add(this);
        }

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            if (!value && was) Engine.Deactivate(this);
            _active = value;
            if (value && activeInHierarchy) Engine.Activate(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.FillNulls(c);
            _components.Add(c);
            if (_scene != null && activeInHierarchy && !Engine.Building) Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();

        /// <summary>
        /// Matches the name exactly, whereas Unity also accepts a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool _awoken;
        internal bool _onEnabled;
        internal bool _started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public new string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag => gameObject.tag;

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_awoken && gameObject._scene != null && gameObject.activeInHierarchy) Engine.ActivateComponent(this);
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine._done = true;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal int _frame;
        internal float _until;
        internal bool _endOfFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, whereas Unity's attribute keeps it in its header field;
        /// RangeAttribute below likewise drops min and max.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
