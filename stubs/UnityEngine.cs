// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events): a plain replacement with only the
// members the plug-in calls. Game objects hold their components in a list; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Does nothing here; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Creates the component on this object and runs its Awake, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            var awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                // Only Awake runs here; Unity also calls OnEnable on an enabled component when it
                // is added.
                awake?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// A bundle is a zip archive; each entry is an asset under the entry's name.
    /// </summary>
    public class AssetBundle : Object
    {
        private string path;

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { path = path, name = Path.GetFileName(path) } : null;
        }

        public T LoadAsset<T>(string name) where T : Object, new()
        {
            using (var archive = ZipFile.OpenRead(path))
            {
                // Only checks the archive for an entry of that name and returns an empty object
                // named after it; Unity loads the asset's data.
                return archive.GetEntry(name) == null ? null : new T { name = name };
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to the console; Unity writes to its log.
            Console.WriteLine(message);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString() => $"({x}, {y}, {z}, {w})";
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
