// Stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts
// call and those the example needs to build a scene, with the lifecycle, coroutines, Instantiate,
// Destroy and the frame loop (PlayerLoop) done for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the object with its children and components; a serialized field that points inside
        /// the original points to the same part of the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = original.Clone(map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Value is MonoBehaviour behaviour)
                    behaviour.CopyFields((MonoBehaviour)pair.Key, map);
            copy.transform.SetParent(parent);
            // Unlike Unity, the copy keeps the original's name without the (Clone) suffix, and
            // Awake is never called here or anywhere else; an active copy in the scene gets only
            // OnEnable.
            if (copy.inScene && copy.activeInHierarchy)
                copy.Changed(true);
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects are ever destroyed: a component passed here is queued but Frame
            // skips it, whereas Unity removes the component.
            PlayerLoop.toDestroy.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => transform.parent is null ? PlayerLoop.scene.Contains(this) : transform.parent.gameObject.inScene;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive objects are included, unlike Unity, whose GetComponentsInChildren and
        /// GetComponentInChildren without includeInactive skip components on inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            T component = GetComponent<T>();
            return component != null || transform.parent is null ? component : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && inScene)
                Changed(value);
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        // Calls OnEnable or OnDisable down the part of the tree whose activeInHierarchy changed;
        // coroutines stop when their object stops being active.
        internal void Changed(bool active)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.enabled))
            {
                if (!active)
                    PlayerLoop.coroutines.RemoveAll(c => ReferenceEquals(c.owner, behaviour));
                behaviour.Call(active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf)
                    child.gameObject.Changed(active);
        }

        internal GameObject Clone(Dictionary<object, object> map)
        {
            // Transform angles are not copied, so a copy starts at rotation zero, while Unity
            // copies the transform.
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 angles;
        public Transform parent { get; private set; }

        // Reads back in [0, 360), as in Unity.
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        private static float Wrap(float angle)
        {
            angle = angle % 360 + (angle < 0 ? 360 : 0);
            return angle >= 360 ? 0 : angle;
        }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield at once, then resumes once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever a coroutine yields is ignored and it resumes on the next frame, where Unity
            // would wait on a yielded instruction or run a yielded enumerator to its end first.
            // Unlike Unity, a coroutine can also start on an inactive object.
            if (routine.MoveNext())
                PlayerLoop.coroutines.Add((this, routine));
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }

        // Copies the serialized fields, as Unity does, pointing those into the original at the copy.
        internal void CopyFields(MonoBehaviour original, Dictionary<object, object> map)
        {
            enabled = original.enabled;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                    {
                        object value = field.GetValue(original);
                        // References to lists and other objects that are not parts of the copied
                        // tree are shared with the original, while Unity gives the copy its own
                        // serialized lists.
                        field.SetValue(this, value != null && map.TryGetValue(value, out object copy) ? copy : value);
                    }
        }
    }

    /// <summary>
    /// The engine's frame loop, run by the host: Start once before the first Update, Update, the
    /// coroutines, the tweens, then the objects destroyed in the frame.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        public static bool quit { get; internal set; }

        public static void Load(GameObject root)
        {
            scene.Add(root);
            if (root.activeSelf)
                root.Changed(true);
        }

        // Runs frames until no coroutine or request is left, or until Application.Quit.
        public static void Run()
        {
            do
                Frame();
            while (!quit && coroutines.Count > 0);
        }

        private static void Frame()
        {
            List<MonoBehaviour> behaviours = scene.SelectMany(g => g.Tree()).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.isActiveAndEnabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // LateUpdate and FixedUpdate are never called, unlike in Unity.
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Call("Update");
            foreach ((MonoBehaviour owner, IEnumerator routine) coroutine in coroutines.ToList())
                if (coroutines.Contains(coroutine) && !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            DG.Tweening.Tweener.Step(Time.deltaTime);
            foreach (GameObject gameObject in toDestroy.OfType<GameObject>().Where(g => !g.destroyed).ToList())
            {
                if (gameObject.inScene && gameObject.activeInHierarchy)
                    gameObject.Changed(false);
                foreach (GameObject part in gameObject.Tree())
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                }
                gameObject.transform.SetParent(null);
            }
            toDestroy.Clear();
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public enum RuntimePlatform
    {
        WindowsPlayer
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
        // Layout is not computed here: nothing is drawn.
        public static void ForceUpdateCanvases()
        {
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The resolution is not changed, unlike in Unity.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public static class Application
    {
        // The player the game is built for.
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        // The frame loop ends after the frame in which this is called; the code after it still runs.
        public static void Quit()
        {
            PlayerLoop.quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    // The player log goes to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Json.NET also fills properties and matches names without regard to case, while Unity's
        /// JsonUtility fills only serializable fields whose names match exactly.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    // A fixed step: frames need not wait on the clock.
    public static class Time
    {
        public static float deltaTime => 1f / 60;
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Cubic Hermite between the keys around time, held flat outside them.
        public float Evaluate(float time)
        {
            int i = 1;
            while (i < keys.Length - 1 && keys[i].time < time)
                i++;
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float dt = k1.time - k0.time;
            float s = Math.Clamp((time - k0.time) / dt, 0f, 1f);
            float s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
                + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
