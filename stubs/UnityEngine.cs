// Stand-in for UnityEngine: only the engine members that TelviTor and its host call, with no
// rendering, physics or sound output. Time.Step is the stand-in's own: it runs one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The base of every engine object.
    /// </summary>
    public class Object
    {
        public string name;

        // Copies the object with its components, as the engine does, at the parent's place.
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            return original.Copy(parent);
        }

        public static void Destroy(GameObject obj)
        {
            obj.Remove();
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// A scripted component: Awake runs when it is added, Update on each frame.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();

        // The engine finds a script's Awake and Update by name, private or not.
        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    /// <summary>
    /// An object in the scene: a Transform and its components.
    /// </summary>
    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        private Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.Live.Add(behaviour);
                behaviour.Call("Awake");
            }
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject { name = name };
            Transform place = parent != null ? parent : transform;
            copy.transform.position = place.position;
            copy.transform.forward = place.forward;
            parent?.children.Add(copy.transform);
            // A field that points to this object or one of its parts points to the copy's own,
            // as in the engine.
            var copies = new Dictionary<object, object> { [this] = copy, [transform] = copy.transform };
            components.ForEach(c => copies[c] = c.Clone());
            foreach (Component component in components)
            {
                object clone = copies[component];
                for (Type type = clone.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(clone);
                        if (value != null && copies.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                    }
                }
                copy.Add((Component)clone);
            }
            return copy;
        }

        internal void Remove()
        {
            components.ForEach(c => MonoBehaviour.Live.Remove(c as MonoBehaviour));
            transform.children.ForEach(child => child.gameObject.Remove());
        }
    }

    /// <summary>
    /// A GameObject's place in the world and its direct children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 facing = new Vector3(0f, 0f, 1f);

        public Vector3 position { get; set; }

        public Vector3 forward
        {
            get => facing;
            set => facing = value.normalized;
        }

        public Transform Find(string n)
        {
            return children.Find(child => child.gameObject.name == n);
        }
    }

    /// <summary>
    /// A point or a direction in the world.
    /// </summary>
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

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => this * (1f / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    /// <summary>
    /// Frame time.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }

        // The host's frame: every live script's Update runs once, deltaTime seconds after the last.
        public static void Step(float seconds)
        {
            deltaTime = seconds;
            foreach (MonoBehaviour behaviour in MonoBehaviour.Live.ToArray())
            {
                behaviour.Call("Update");
            }
        }
    }

    /// <summary>
    /// A data asset.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// A sound asset.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays a clip; here it only keeps whether it plays.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var player = new GameObject { name = "One shot audio" };
            player.transform.position = position;
            AudioSource source = player.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    /// <summary>
    /// The placeholder bundle: a text file that lists its asset paths, one a line. Each listed
    /// asset loads blank; an Item comes with a blank spawn prefab that carries the game's
    /// grabbable-item script.
    /// </summary>
    public class AssetBundle : Object
    {
        private string[] paths;

        public static AssetBundle LoadFromFile(string path)
        {
            return new AssetBundle { name = path, paths = File.ReadAllLines(path) };
        }

        public T LoadAsset<T>(string path) where T : Object, new()
        {
            if (Array.IndexOf(paths, path) < 0)
            {
                return null;
            }
            var asset = new T { name = path };
            if (asset is Item item)
            {
                item.spawnPrefab = new GameObject { name = path };
                item.spawnPrefab.AddComponent<GrabbableObject>();
            }
            return asset;
        }
    }
}
