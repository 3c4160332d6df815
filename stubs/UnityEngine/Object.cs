// Plain stand-in for the Unity engine: objects, game objects, components and their hierarchy.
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
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        // Gone at the end of the frame.
        public static void Destroy(Object o) => PlayerLoop.doomed.Add(o);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            SceneManager.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Copies the hierarchy with its public fields; fields pointing inside it point at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            // Only public fields are copied, while Unity also copies private fields marked
            // SerializeField.
            foreach (var (from, to) in map.Where(p => p.Key is Component))
                foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = f.GetValue(from);
                    if (v is Object o)
                        v = map.TryGetValue(o, out Object m) ? m : o;
                    else if (v != null && v is not string && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false))
                        v = clone.Invoke(v, null);
                    f.SetValue(to, v);
                }
            copy.transform.position = position;
            // Awake goes to every copied script even when the copy is inactive, unlike Unity,
            // which waits until the object becomes active; the rotation is ignored.
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
                b.Send("Awake");
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { active = g.active };
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (Component k in g.components)
            {
                var n = (Component)Activator.CreateInstance(k.GetType());
                n.gameObject = c;
                c.components.Add(n);
                map[k] = n;
            }
            foreach (Transform child in g.transform.children)
                Copy(child.gameObject, map).transform.parent = c.transform;
            return c;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal SceneManagement.Scene scene;

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            scene = SceneManager.Owner();
            scene.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Awake runs at once even on an inactive object, such as the player prefab, unlike Unity,
        /// which calls it when the object is first activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            (c as MonoBehaviour)?.Send("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // This object's components and its children's, active or not.
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject Find(string name) => SceneManager.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        // Calls a message method, private or public, if this script has it; an exception is logged, as Unity does.
        internal object Send(string method, params object[] args)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
                methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Send(methodName));
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartRoutine(this, routine);
        public void Invoke(string methodName, float time) => PlayerLoop.StartRoutine(this, Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Each position is stored on its own, so moving a parent leaves its children where they
        /// are, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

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

        /// <summary>
        /// The rotation argument is ignored.
        /// </summary>
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) => this.position = position;
        public Vector3 TransformPoint(Vector3 p) => position + new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
    }
}
