// Stand-in for Unity: only what Base.cs, the example and the tests call.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Only a null check here; Unity also treats destroyed objects as false.
        /// </summary>
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);
    }

    public class GameObject : Object {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            // Only a public Awake is found here; Unity also calls private ones.
            typeof(T).GetMethod("Awake")?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public struct Color {
        public Color(float r, float g, float b) { }
    }

    public class AssetBundle : Object {
        private string[] assetNames;

        public static AssetBundle LoadFromFile(string path) {
            if (!File.Exists(path)) {
                return null;
            }
            using (ZipArchive archive = ZipFile.OpenRead(path)) {
                return new AssetBundle { assetNames = archive.Entries.Select(entry => entry.FullName).ToArray() };
            }
        }

        public T LoadAsset<T>(string name) where T : Object, new() => assetNames.Contains(name) ? new T { name = name } : null;
    }
}

namespace UnityEngine.Networking {
    public static class NetworkServer {
        public static bool active;
    }
}
