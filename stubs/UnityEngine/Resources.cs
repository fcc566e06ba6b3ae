// Stand-in for UnityEngine.Resources, TextAsset, JsonUtility and the art asset types.
// Resources.Load reads the data folder (UNITY_RESOURCES, else Resources/ beside the program):
// "<path>.prefab" is a prefab file (JSON: name, tag, layer, active, position, rotation, scale,
// components [{type, enabled, fields}], children); "<path>.asset" is a ScriptableObject (JSON: its
// "type" and its fields); ".json", ".txt" or ".bytes" is a TextAsset.
// Art (Sprite, Texture2D, Material, ...) is never shipped: it loads as a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }

        public override string ToString() => text;
    }

    /// <summary>
    /// Texture and Texture2D carry no width, height or pixel data in this stub, unlike Unity's,
    /// where a loaded texture reports its size.
    /// </summary>
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public partial class Sprite : Object { }

    public class Material : Object { }

    public class AssetBundleManifest : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv" };

        /// <summary>UNITY_RESOURCES, else the Resources folder copied beside the program.</summary>
        public static string Root
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                return string.IsNullOrEmpty(v) ? Path.Combine(AppContext.BaseDirectory, "Resources") : v;
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
            Object result = LoadUncached(path, type);
            if (result != null) loaded[key] = result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsPrefab && File.Exists(file + ".prefab"))
            {
                GameObject go = PrefabBuilder.Build(JsonDocument.Parse(File.ReadAllText(file + ".prefab")).RootElement);
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (File.Exists(file + ".asset"))
            {
                string json = File.ReadAllText(file + ".asset");
                Type assetType = JsonDocument.Parse(json).RootElement.TryGetProperty("type", out JsonElement t) ? TypeFinder.Find(t.GetString()) : type;
                if (!type.IsAssignableFrom(assetType)) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(assetType);
                JsonUtility.FromJsonOverwrite(json, so);
                so.name = Path.GetFileName(path);
                Lifecycle.FindMethod(assetType, "OnEnable")?.Invoke(so, null);   // a loaded asset is enabled with its data
                return so;
            }
            string text = textExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
            if (text != null && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            if (wantsPrefab || type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            // Any other Object type gets a new blank instance named after the path, even when no
            // file exists there, unlike Unity, which returns null for a path with no asset.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }
    }

    /// <summary>Builds a GameObject hierarchy (an asset: no lifecycle until instantiated) from a prefab description.</summary>
    public static class PrefabBuilder
    {
        public static GameObject Build(JsonElement root)
        {
            var fills = new List<(object target, JsonElement fields)>();
            GameObject go;
            EngineLoop.BuildingAsset = true;
            try
            {
                go = BuildNode(root, fills);
            }
            finally
            {
                EngineLoop.BuildingAsset = false;
            }
            foreach (var (target, fields) in fills) SerializedData.Fill(target, fields, go.transform);
            return go;
        }

        static GameObject BuildNode(JsonElement node, List<(object, JsonElement)> fills)
        {
            var comps = node.TryGetProperty("components", out JsonElement c) ? c.EnumerateArray().ToList() : new List<JsonElement>();
            Type[] transformType = comps.Select(x => TypeFinder.Find(x.GetProperty("type").GetString()))
                .Where(t => t != null && typeof(Transform).IsAssignableFrom(t)).ToArray();
            var go = new GameObject(Str(node, "name", "GameObject"), transformType);
            go.tag = Str(node, "tag", "Untagged");
            if (node.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (node.TryGetProperty("active", out JsonElement active) && !active.GetBoolean()) go.SetActive(false);
            if (node.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = Vec(p);
            if (node.TryGetProperty("rotation", out JsonElement r)) go.transform.localRotation = Quaternion.Euler(Vec(r));
            if (node.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = Vec(s);
            var claimed = new List<Component> { go.transform };
            foreach (JsonElement comp in comps)
            {
                string typeName = comp.GetProperty("type").GetString();
                Type t = TypeFinder.Find(typeName) ?? throw new InvalidOperationException("Prefab component type not found: " + typeName);
                // A component that [RequireComponent] already added is the one the prefab lists.
                Component added = typeof(Transform).IsAssignableFrom(t) ? go.transform
                    : go.GetComponents<Component>().FirstOrDefault(x => t.IsInstanceOfType(x) && !claimed.Contains(x)) ?? go.AddComponent(t);
                claimed.Add(added);
                if (added is Behaviour b && comp.TryGetProperty("enabled", out JsonElement en)) b.enabled = en.GetBoolean();
                if (comp.TryGetProperty("fields", out JsonElement fields)) fills.Add((added, fields));
            }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                    BuildNode(child, fills).transform.SetParent(go.transform, false);
            return go;
        }

        static string Str(JsonElement e, string name, string fallback) => e.TryGetProperty(name, out JsonElement v) ? v.GetString() : fallback;

        static Vector3 Vec(JsonElement e)
        {
            float[] v = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
        }
    }

    /// <summary>Finds a type by full or short name across the loaded assemblies (the game's included).</summary>
    public static class TypeFinder
    {
        static void LoadGameAssembly()
        {
            try { System.Reflection.Assembly.Load("Game"); } catch (IOException) { }
        }

        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        public static Type Find(string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue(name, out Type t)) return t;
                if (cache.Count == 0) LoadGameAssembly();
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                        .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                        .FirstOrDefault(x => x.Name == name);
                if (t != null) cache[name] = t;
                return t;
            }
        }
    }

    /// <summary>Unity's serialization rules over JSON: public or [SerializeField] fields, arrays, lists, [Serializable] classes.</summary>
    internal static class SerializedData
    {
        /// <summary>A class with no parameterless constructor is built without one, as Unity's serializer does.</summary>
        internal static object NewSerialized(Type type) =>
            type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);

        public static void Fill(object target, JsonElement json, Transform prefabRoot)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            var fields = Cloner.SerializedFields(target.GetType(), target is Transform ? typeof(Component) : null).GroupBy(f => f.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (JsonProperty p in json.EnumerateObject())
                if (fields.TryGetValue(p.Name, out FieldInfo f))
                    f.SetValue(target, Convert(p.Value, f.FieldType, prefabRoot, f.GetValue(target)));
        }

        public static object Convert(JsonElement v, Type type, Transform prefabRoot, object current = null)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v, type, prefabRoot);
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                Type el = type.GetElementType();
                var items = v.EnumerateArray().Select(x => Convert(x, el, prefabRoot)).ToArray();
                Array arr = Array.CreateInstance(el, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, type.GetGenericArguments()[0], prefabRoot));
                return list;
            }
            object obj = current ?? NewSerialized(type);
            Fill(obj, v, prefabRoot);
            return obj;
        }

        /// <summary>{"ref": "path/in/prefab"} (""=root), or {"resource": "path"}.</summary>
        static Object Reference(JsonElement v, Type type, Transform prefabRoot)
        {
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("resource", out JsonElement res))
                return Resources.Load(res.GetString(), type);
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out JsonElement r) && prefabRoot != null)
            {
                string path = r.GetString();
                Transform t = path.Length == 0 ? prefabRoot : prefabRoot.Find(path);
                if (t == null) throw new InvalidOperationException("Prefab reference not found: " + path);
                if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                return t.gameObject.GetComponent(type);
            }
            return null;
        }

        public static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null:
                    w.WriteNullValue();
                    return;
                case string s:
                    w.WriteStringValue(s);
                    return;
                case bool b:
                    w.WriteBooleanValue(b);
                    return;
                case Enum e:
                    w.WriteNumberValue(System.Convert.ToInt64(e));
                    return;
                case float f:
                    w.WriteNumberValue(f);
                    return;
                case double d:
                    w.WriteNumberValue(d);
                    return;
                case Object o:
                    w.WriteStartObject();
                    w.WriteNumber("instanceID", o.GetInstanceID());
                    w.WriteEndObject();
                    return;
                case IList list:
                    w.WriteStartArray();
                    foreach (object x in list) Write(w, x);
                    w.WriteEndArray();
                    return;
            }
            Type t = value.GetType();
            if (t.IsPrimitive)
            {
                w.WriteNumberValue(System.Convert.ToInt64(value));
                return;
            }
            w.WriteStartObject();
            foreach (FieldInfo f in Cloner.SerializedFields(t))
            {
                object fv = f.GetValue(value);
                Type ft = f.FieldType;
                bool serializable = ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray || typeof(IList).IsAssignableFrom(ft) || ft.IsDefined(typeof(SerializableAttribute), false);
                if (!serializable || typeof(Delegate).IsAssignableFrom(ft) || typeof(IDictionary).IsAssignableFrom(ft)) continue;
                w.WritePropertyName(f.Name);
                Write(w, fv);
            }
            w.WriteEndObject();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                SerializedData.Write(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            using JsonDocument doc = Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            // This stub does not check for UnityEngine.Object types. Unity's FromJson throws an
            // ArgumentException for MonoBehaviour and ScriptableObject types and leaves them to
            // FromJsonOverwrite.
            object obj = SerializedData.NewSerialized(type);
            SerializedData.Fill(obj, doc.RootElement, null);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = Parse(json);
            SerializedData.Fill(objectToOverwrite, doc.RootElement, null);
        }

        static JsonDocument Parse(string json)
        {
            try
            {
                return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }
}
