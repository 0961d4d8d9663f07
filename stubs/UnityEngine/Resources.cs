// Stand-in for Unity's Resources and asset serialization. Resources.Load reads src/Resources as
// copied beside the program: a text file becomes a TextAsset, a `.prefab` file (a small JSON tree of
// objects, components and field values) becomes a prefab GameObject, and art files become blank
// placeholders of their kind. Serialization copies a component's serialized fields the way
// Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// The folder that Resources.Load reads; by default the Resources folder beside the program.
        public static string Root
        {
            get { return root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            // Setting the folder drops every cached asset, so the next Load reads the files again
            // and returns new objects; Unity's Resources has no such member.
            set { root = value; cache.Clear(); }
        }

        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { ".prefab", typeof(GameObject) },
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".tga", typeof(Texture2D) },
            { ".anim", typeof(AnimationClip) }, { ".mat", typeof(Material) }, { ".wav", typeof(AudioClip) },
            { ".ogg", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) }, { ".shader", typeof(Shader) },
        };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            var name = Path.GetFileName(full);
            foreach (var file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
                var kind = kinds.TryGetValue(Path.GetExtension(file), out var k) ? k : typeof(TextAsset);
                if (!systemTypeInstance.IsAssignableFrom(kind)) continue;
                if (!cache.TryGetValue(file, out var asset))
                {
                    asset = Read(file, kind, name);
                    cache[file] = asset;
                    if (asset is GameObject prefab) Prefab.Fill(prefab, file);
                }
                return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance))
                .Where(a => a != null).Distinct().ToArray();
        }

        /// <summary>
        /// Does nothing: the asset stays in the cache and the next Load returns that same object,
        /// where Unity frees it from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// Frees nothing and returns a bare AsyncOperation, where Unity unloads the assets that
        /// nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static Object Read(string file, Type kind, string name)
        {
            if (kind == typeof(GameObject)) return new GameObject(name, true);
            if (kind == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            var asset = (Object)Activator.CreateInstance(kind, true);
            asset.name = name;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return new StreamReader(new MemoryStream(data), true).ReadToEnd(); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    // Builds a prefab from its JSON: {"name", "active", "tag", "layer", "position", "rotation" (Euler),
    // "scale", "components": [{"type", "enabled", field: value, ...}], "children": [...]}; a child
    // without a layer takes its parent's. A field
    // that holds an object names it by its path from the prefab's root ("/" the root itself,
    // "/Panel/Label" below it) or by its Resources path.
    static class Prefab
    {
        internal static void Fill(GameObject prefab, string file)
        {
            var spec = JObject.Parse(File.ReadAllText(file));
            var fields = new List<KeyValuePair<Component, JObject>>();
            Build(prefab, spec, fields);
            Func<string, Type, object> resolve = (reference, type) => Resolve(prefab, reference, type);
            foreach (var pair in fields)
                foreach (var property in pair.Value.Properties())
                    if (property.Name != "type")
                        Serialization.Assign(pair.Key, property.Name, property.Value, resolve);
        }

        static void Build(GameObject go, JObject spec, List<KeyValuePair<Component, JObject>> fields)
        {
            if (spec["name"] != null) go.name = (string)spec["name"];
            go.activeSelfFlag = (bool?)spec["active"] ?? true;
            go.tag = (string)spec["tag"] ?? go.tag;
            go.layer = (int?)spec["layer"] ?? (go.transform.parent == null ? 0 : go.transform.parent.gameObject.layer);
            if (spec["position"] != null) go.transform.localPosition = (Vector3)Serialization.Convert(spec["position"], typeof(Vector3), null);
            if (spec["rotation"] != null) go.transform.localEulerAngles = (Vector3)Serialization.Convert(spec["rotation"], typeof(Vector3), null);
            if (spec["scale"] != null) go.transform.localScale = (Vector3)Serialization.Convert(spec["scale"], typeof(Vector3), null);
            foreach (JObject c in (JArray)spec["components"] ?? new JArray())
            {
                var type = Serialization.FindType((string)c["type"]);
                if (type == null) throw new InvalidDataException("Unknown component type " + c["type"]);
                var component = go.GetComponent(type) is Component existing && existing.GetType() == type ? existing : go.AddComponent(type);
                fields.Add(new KeyValuePair<Component, JObject>(component, c));
            }
            foreach (JObject child in (JArray)spec["children"] ?? new JArray())
            {
                var childObject = new GameObject((string)child["name"], true);
                childObject.transform.SetParentRaw(go.transform);
                Build(childObject, child, fields);
            }
        }

        static object Resolve(GameObject prefab, string reference, Type type)
        {
            Object found;
            if (reference.StartsWith("/"))
            {
                var path = reference.Trim('/');
                found = path.Length == 0 ? prefab.transform : prefab.transform.Find(path);
                if (found == null) throw new InvalidDataException("No object " + reference + " in the prefab " + prefab.name);
            }
            else found = Resources.Load(reference, typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
            return Serialization.As(found, type);
        }
    }

    public static class Serialization
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// The type of that name among the program's assemblies (a full name, or a plain one).
        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            if (!assemblies.Any(a => a.GetName().Name == "Program"))
                try { assemblies.Add(Assembly.Load("Program")); } catch (IOException) { }
            found = assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                    ?? assemblies.Where(a => !a.IsDynamic).SelectMany(SafeTypes).FirstOrDefault(t => t.Name == name);
            return types[name] = found;
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// An object or component as the field's type wants it: a GameObject's component, or a component's GameObject.
        internal static object As(Object found, Type type)
        {
            if (found == null || type.IsInstanceOfType(found)) return found;
            var go = found as GameObject ?? (found as Component)?.gameObject;
            if (type == typeof(GameObject)) return go;
            return go?.GetComponent(type);
        }

        static bool IsSerializableClass(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
            return false;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType(), typeof(Object)))
                if (Copyable(f.FieldType)) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static bool Copyable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return Copyable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(type.GetGenericArguments()[0]);
            return IsSerializableClass(type);
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Object) return value;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (!IsSerializableClass(type)) return value;
            var clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            map[value] = clone;
            foreach (var f in SerializedFields(type, null))
                if (Copyable(f.FieldType)) f.SetValue(clone, CloneValue(f.GetValue(value), map));
            return clone;
        }

        /// Sets a field (or a settable property) from its JSON value; object references go through resolve.
        public static void Assign(object target, string member, JToken value, Func<string, Type, object> resolve)
        {
            if (member == "enabled" && target is Behaviour behaviour) { behaviour.enabled = (bool)value; return; }
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var field = t.GetField(member, flags);
                if (field != null) { field.SetValue(target, Convert(value, field.FieldType, resolve)); return; }
                var property = t.GetProperty(member, flags);
                if (property != null && property.CanWrite) { property.SetValue(target, Convert(value, property.PropertyType, resolve)); return; }
            }
            throw new InvalidDataException(target.GetType().Name + " has no field " + member);
        }

        public static object Convert(JToken value, Type type, Func<string, Type, object> resolve)
        {
            if (value.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return resolve((string)value, type);
            if (type.IsEnum) return value.Type == JTokenType.String ? Enum.Parse(type, (string)value) : Enum.ToObject(type, (int)value);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = ((JArray)value).Select(v => Convert(v, element, resolve)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return value.ToObject(type);
            var result = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            if (value is JArray values)
            {
                var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (var i = 0; i < values.Count; i++) fields[i].SetValue(result, Convert(values[i], fields[i].FieldType, resolve));
            }
            else
                foreach (var property in ((JObject)value).Properties()) Assign(result, property.Name, property.Value, resolve);
            return result;
        }
    }
}
