// Stand-in for Unity's serializer: which fields are serialized (public or [SerializeField], not
// [NonSerialized], static or readonly; of a serializable type), the field copy that Instantiate
// makes (references inside the copied hierarchy point at the copies), the binding of the game's
// JSON data (Resources) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>How a data file names an object: "#Path/From/Root" inside a prefab, else a Resources path.</summary>
    internal class BindContext
    {
        public GameObject PrefabRoot;
        public bool Lenient;
    }

    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        #region Field rules

        internal static FieldInfo[] SerializableFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (IsSerializableType(f.FieldType)) list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsClass) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static Type ResolveType(string name)
        {
            if (s_Types.TryGetValue(name, out var type)) return type;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); }
            }).ToList();
            type = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t))
                ?? all.FirstOrDefault(t => t.Name == name);
            if (type == null) throw new InvalidDataException("Unknown type in data: " + name);
            return s_Types[name] = type;
        }

        #endregion

        #region Instantiate copy

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializableFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field stays null in the copy; Unity's serializer gives a null field of a
                // serializable plain class a fresh default instance, so after Unity's Instantiate
                // such a field is not null.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" && type.IsValueType) return value;
            var clone = CreateInstance(type);
            CopyFields(value, clone, map);
            return clone;
        }

        #endregion

        #region JSON binding

        internal static object Bind(JToken token, Type type, BindContext ctx)
        {
            if (token == null || token.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
            if (type.IsEnum)
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            if (type.IsPrimitive) return token.ToObject(type);
            if (type == typeof(LayerMask)) return (LayerMask)(int)token;
            if (type == typeof(Vector2)) { var f = Floats(token, 2); return new Vector2(f[0], f[1]); }
            if (type == typeof(Vector3)) { var f = Floats(token, 3); return new Vector3(f[0], f[1], f[2]); }
            if (type == typeof(Vector4)) { var f = Floats(token, 4); return new Vector4(f[0], f[1], f[2], f[3]); }
            if (type == typeof(Quaternion)) return Quaternion.Euler((Vector3)Bind(token, typeof(Vector3), ctx));
            if (type == typeof(Color))
            {
                var f = Floats(token, 4, 1f);
                return new Color(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Rect)) { var f = Floats(token, 4); return new Rect(f[0], f[1], f[2], f[3]); }
            if (typeof(Object).IsAssignableFrom(type)) return BindReference(token, type, ctx);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type) && token is JArray calls)
                token = new JObject { ["m_PersistentCalls"] = calls };
            if (type.IsArray)
            {
                var items = ((JArray)token).Select(t => Bind(t, type.GetElementType(), ctx)).ToList();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var t in (JArray)token) list.Add(Bind(t, type.GetGenericArguments()[0], ctx));
                return list;
            }
            if (!(token is JObject obj))
            {
                // A plain value for a class that converts from it, as BBParameter<float> from 2.
                var op = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type);
                if (op == null) throw new InvalidDataException("Cannot read " + token + " as " + type.Name);
                return op.Invoke(null, new[] { Bind(token, op.GetParameters()[0].ParameterType, ctx) });
            }
            var actual = obj["$type"] != null ? ResolveType((string)obj["$type"]) : type;
            var instance = CreateInstance(actual);
            BindObject(instance, obj, ctx);
            return instance;
        }

        static float[] Floats(JToken token, int count, float fill = 0f)
        {
            var result = Enumerable.Repeat(fill, count).ToArray();
            if (token is JObject o)
            {
                var names = new[] { "x", "y", "z", "w" };
                if (o["r"] != null) names = new[] { "r", "g", "b", "a" };
                for (int i = 0; i < count; i++) if (o[names[i]] != null) result[i] = (float)o[names[i]];
                return result;
            }
            var values = ((JArray)token).Select(t => (float)t).ToArray();
            Array.Copy(values, result, Math.Min(count, values.Length));
            return result;
        }

        /// <summary>Fills the serialized fields of an object (or, for engine components, its settable properties) from JSON.</summary>
        internal static void BindObject(object target, JObject json, BindContext ctx)
        {
            var type = target.GetType();
            var fields = SerializableFields(type);
            foreach (var prop in json.Properties())
            {
                if (prop.Name == "$type" || prop.Name == "name" && target is Object) continue;
                var field = fields.FirstOrDefault(f => f.Name == prop.Name);
                if (field != null)
                {
                    field.SetValue(target, Bind(prop.Value, field.FieldType, ctx));
                    continue;
                }
                var property = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (property != null && property.CanWrite && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
                {
                    property.SetValue(target, Bind(prop.Value, property.PropertyType, ctx));
                    continue;
                }
                if (!ctx.Lenient) throw new InvalidDataException(type.Name + " has no serialized field " + prop.Name);
            }
            if (json["name"] != null && target is Object named) named.name = (string)json["name"];
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static Object BindReference(JToken token, Type type, BindContext ctx)
        {
            if (ctx.Lenient) return null;
            if (token is JObject inline) return Resources.CreateAsset(inline, type, string.Empty);
            var path = (string)token;
            if (path.StartsWith("#"))
            {
                var go = ctx.PrefabRoot;
                foreach (var part in path.Substring(1).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    go = go?.transform.m_Children.Select(c => c.gameObject).FirstOrDefault(c => c.name == part);
                }
                if (go == null) throw new InvalidDataException("No object at " + path + " in prefab " + ctx.PrefabRoot?.name);
                return Resources.As(go, type) ?? throw new InvalidDataException("No " + type.Name + " at " + path + " in prefab " + ctx.PrefabRoot.name);
            }
            var asset = Resources.Load(path);
            if (asset == null) throw new InvalidDataException("No resource at " + path);
            return Resources.As(asset, type);
        }

        #endregion

        #region JsonUtility

        internal static void Write(JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNull(); return;
                case string s: writer.WriteValue(s); return;
                case bool b: writer.WriteValue(b); return;
                case Enum e: writer.WriteValue(Convert.ToInt64(e, CultureInfo.InvariantCulture)); return;
                case float f: writer.WriteValue(f); return;
                case double d: writer.WriteValue(d); return;
                // Any engine object, even the top-level one passed to ToJson, is written only as
                // its instanceID; Unity's ToJson of a MonoBehaviour or ScriptableObject writes
                // that object's serialized fields instead.
                case Object o: writer.WriteStartObject(); writer.WritePropertyName("instanceID"); writer.WriteValue(o.GetInstanceID()); writer.WriteEndObject(); return;
                case IList list:
                    writer.WriteStartArray();
                    foreach (var item in list) Write(writer, item);
                    writer.WriteEndArray();
                    return;
            }
            if (value.GetType().IsPrimitive)
            {
                writer.WriteValue(value);
                return;
            }
            (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            writer.WriteStartObject();
            foreach (var f in value.GetType().Namespace == "UnityEngine" && value.GetType().IsValueType
                         ? value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                         : SerializableFields(value.GetType()))
            {
                writer.WritePropertyName(f.Name);
                Write(writer, f.GetValue(value));
            }
            writer.WriteEndObject();
        }

        #endregion
    }

    /// <summary>Unity's JSON: the serialized fields, not properties; enums as numbers.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(sw)) Serialization.Write(writer, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json)
        {
            // A type derived from UnityEngine.Object is created here like any plain class and then
            // filled; Unity's FromJson rejects such types and leaves them to FromJsonOverwrite.
            var target = Serialization.CreateInstance(typeof(T));
            Serialization.BindObject(target, JObject.Parse(json), new BindContext { Lenient = true });
            return (T)target;
        }
    }
}
