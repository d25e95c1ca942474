// Stand-in for Unity's Resources: reads the game's data from src/Resources (copied next to the
// build as Resources/), one asset a JSON file. A file with components or children is a prefab;
// a file with "$type" is an asset of that type (a ScriptableObject gets Awake and OnEnable once
// filled). One path always loads the same instance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string[] s_LayerNames;

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>The project's layer table (ProjectSettings/Layers.json beside the build): names by number.</summary>
        internal static string[] LayerNames
        {
            get
            {
                return s_LayerNames ?? (s_LayerNames = JArray.Parse(File.ReadAllText(
                    Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.json"))).Select(t => (string)t).ToArray());
            }
        }

        public static Object Load(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            if (s_Cache.TryGetValue(path, out var cached) && !Object.IsNull(cached)) return cached;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            return CreateAsset(JObject.Parse(File.ReadAllText(file)), typeof(Object), Path.GetFileName(path), path);
        }

        public static T Load<T>(string path) where T : Object { return (T)As(Load(path), typeof(T)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                .Select(f => As(Load(f.Substring(0, f.Length - 5)), typeof(T)) as T)
                .Where(a => a != null).ToArray();
        }

        /// <summary>
        /// This only forgets the cache entries for the object, which stays usable while the next
        /// Load of its path builds a new one; Unity instead frees the asset's loaded data and
        /// refuses GameObjects and components.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in s_Cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList())
                s_Cache.Remove(key);
        }

        /// <summary>The asset as the asked type: a prefab answers for its root's component of that type.</summary>
        internal static Object As(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go)
            {
                if (type == typeof(Transform) || type == typeof(RectTransform)) return type.IsInstanceOfType(go.transform) ? go.transform : null;
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            if (asset is Component c && type == typeof(GameObject)) return c.gameObject;
            return null;
        }

        internal static Object CreateAsset(JObject json, Type fieldType, string defaultName, string path = null)
        {
            if (json["components"] != null || json["children"] != null)
            {
                var prefab = LoadPrefab(json, defaultName, path);
                return As(prefab, fieldType);
            }
            var type = json["$type"] != null ? Serialization.ResolveType((string)json["$type"]) : fieldType;
            var asset = (Object)Serialization.CreateInstance(type);
            asset.name = defaultName;
            if (path != null) s_Cache[path] = asset;
            Serialization.BindObject(asset, json, new BindContext());
            if (asset is ScriptableObject)
            {
                Engine.CallMessage(asset, "Awake", null);
                Engine.CallMessage(asset, "OnEnable", null);
            }
            return asset;
        }

        static GameObject LoadPrefab(JObject json, string defaultName, string path)
        {
            var bindings = new List<KeyValuePair<JObject, Component>>();
            var root = Build(json, null, defaultName, bindings);
            if (path != null) s_Cache[path] = root;
            var ctx = new BindContext { PrefabRoot = root };
            foreach (var b in bindings) Serialization.BindObject(b.Value, b.Key, ctx);
            return root;
        }

        static GameObject Build(JObject json, Transform parent, string defaultName, List<KeyValuePair<JObject, Component>> bindings)
        {
            var go = new GameObject((string)json["name"] ?? defaultName, true);
            go.tag = (string)json["tag"] ?? "Untagged";
            var layer = json["layer"];
            if (layer != null) go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            go.m_ActiveSelf = (bool?)json["active"] ?? true;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            var bound = new HashSet<Component>();
            foreach (JObject data in (JArray)json["components"] ?? new JArray())
            {
                var type = Serialization.ResolveType((string)data["$type"]);
                // Reuse a component that a RequireComponent added and no entry has claimed yet.
                var c = go.m_Components.FirstOrDefault(x => x.GetType() == type && !bound.Contains(x))
                        ?? Engine.AddComponent(go, type, false);
                bound.Add(c);
                bindings.Add(new KeyValuePair<JObject, Component>(data, c));
            }
            foreach (JObject child in (JArray)json["children"] ?? new JArray()) Build(child, go.transform, "GameObject", bindings);
            return go;
        }
    }
}
