// Stand-in for the game engine (UnityEngine), which can't be had here: Resources.Load reads the
// JSON prefab files under dataPath/resources (their format is in README) and keeps each as an
// asset that is not in the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load<Object>(path); }

        /// <summary>Null when there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only JSON .prefab files are found here, so any other asset's path gives null; Unity
            // also loads textures, audio and other asset types from Resources folders.
            string file = Path.Combine(Application.dataPath, "resources", path + ".prefab");
            if (!loaded.TryGetValue(file, out GameObject asset) && File.Exists(file))
            {
                var pending = new List<(Component, JsonElement)>();
                asset = loaded[file] = Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement, null, pending);
                foreach (var (component, entry) in pending)
                    foreach (JsonProperty value in entry.EnumerateObject().Where(p => p.Name != "type"))
                        Set(component, value, asset);
            }
            return asset as T;
        }

        /// <summary>The assets of type T in the folder dataPath/resources/PATH (not its subfolders).</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "resources", path);
            return !Directory.Exists(folder) ? new T[0] : Directory.GetFiles(folder, "*.prefab")
                .Select(file => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)))).Where(asset => asset != null).ToArray();
        }

        static GameObject Build(JsonElement entry, Transform parent, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(entry.GetProperty("name").GetString(), Flag(entry, "rect", false), false);
            go.tag = entry.TryGetProperty("tag", out JsonElement tag) ? tag.GetString() : go.tag;
            go.SetActive(Flag(entry, "active", true));
            go.transform.SetParent(parent, false);
            foreach (JsonElement component in Items(entry, "components"))
            {
                string typeName = component.GetProperty("type").GetString();
                Type type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    .SelectMany(a => a.GetTypes())
                    .First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
                pending.Add((go.AddComponent(type), component));
            }
            foreach (JsonElement child in Items(entry, "children"))
                Build(child, go.transform, pending);
            return go;
        }

        static bool Flag(JsonElement entry, string name, bool otherwise)
        {
            return entry.TryGetProperty(name, out JsonElement value) ? value.GetBoolean() : otherwise;
        }

        static IEnumerable<JsonElement> Items(JsonElement entry, string name)
        {
            return entry.TryGetProperty(name, out JsonElement list) ? list.EnumerateArray() : Enumerable.Empty<JsonElement>();
        }

        /// <summary>Sets a serialized field, private or not, or else a property such as enabled.</summary>
        static void Set(Component component, JsonProperty value, GameObject root)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(value.Name, all | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(component, Convert(value.Value, field.FieldType, root));
                    return;
                }
            }
            PropertyInfo property = component.GetType().GetProperty(value.Name, all);
            property.SetValue(component, Convert(value.Value, property.PropertyType, root));
        }

        /// <summary>"/" is the prefab's root, "/A/B" an object below it, another text a prefab's path.</summary>
        static object Convert(JsonElement value, Type type, GameObject root)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string path = value.GetString();
                GameObject target = path.StartsWith("/")
                    ? path.Split('/', StringSplitOptions.RemoveEmptyEntries).Aggregate(root.transform, (t, n) => t.Find(n)).gameObject
                    : Load<GameObject>(path);
                return type == typeof(GameObject) ? target : target.GetComponent(type);
            }
            if (type.IsEnum)
                return Enum.Parse(type, value.GetString());
            if (type == typeof(bool) || type == typeof(string))
                return type == typeof(bool) ? value.GetBoolean() : value.GetString();
            return System.Convert.ChangeType(value.GetDouble(), type);
        }
    }
}
