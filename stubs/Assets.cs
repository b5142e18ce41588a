// Stand-in for Unity's asset types (Sprite, AudioClip, Material) and Resources: a plain,
// headless replacement written for this project. There is no art here: every asset is a blank.
// A prefab is plain data: Resources/<path>.json, built once into an object tree kept outside the
// scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        /// <summary>
        /// A blank sprite is 100 x 100 pixels.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public sealed class Material : Object
    {
        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> _loaded = new Dictionary<string, GameObject>();

        /// <summary>
        /// The prefab built from Resources/path.json, once, and kept outside the scene; null if
        /// there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!_loaded.TryGetValue(path, out GameObject prefab))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                prefab = File.Exists(file) ? Prefabs.Build(Path.GetFileName(path), JsonNode.Parse(File.ReadAllText(file)).AsObject()) : null;
                _loaded[path] = prefab;
            }
            return prefab as T;
        }

        /// <summary>
        /// Nothing is loaded in the background here: the operation is done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void Reset()
        {
            _loaded.Clear();
        }
    }

    /// <summary>
    /// Builds a prefab from its JSON: its components by class name, each with the serialized
    /// fields that differ from the defaults, and its children by name. Enum values are member
    /// names, vectors arrays, a single value stands for an array of one; a reference field names a
    /// child, or else points at the child named as the field or at the object's own component of
    /// the field's type.
    /// </summary>
    static class Prefabs
    {
        internal static Assembly game;

        internal static GameObject Build(string name, JsonObject json)
        {
            var root = new GameObject(name, true);
            var references = new List<(Component, FieldInfo, JsonNode)>();
            Fill(root, json, references);
            foreach (var (component, field, value) in references)
            {
                field.SetValue(component, Reference(root, component, field, value));
            }
            return root;
        }

        static void Fill(GameObject obj, JsonObject json, List<(Component, FieldInfo, JsonNode)> references)
        {
            obj.activeSelf_ = json["active"]?.GetValue<bool>() ?? true;
            obj.tag = (string)json["tag"] ?? obj.tag;
            Transform t = obj.transform;
            t.localPosition = json["localPosition"] is JsonNode p ? (Vector3)Convert(p, typeof(Vector3)) : t.localPosition;
            t.localScale = json["localScale"] is JsonNode s ? (Vector3)Convert(s, typeof(Vector3)) : t.localScale;
            t.localEulerAngles = json["localEulerAngles"] is JsonNode e ? (Vector3)Convert(e, typeof(Vector3)) : t.localEulerAngles;
            if (json["sizeDelta"] is JsonNode size)
            {
                ((RectTransform)t).sizeDelta = (Vector2)Convert(size, typeof(Vector2));
            }
            foreach (var entry in json["components"]?.AsObject() ?? new JsonObject())
            {
                Type type = FindType(entry.Key);
                Component component = type == typeof(RectTransform) ? t : obj.AddComponent(type);
                List<FieldInfo> fields = Serialization.SerializedFields(type);
                foreach (var fieldEntry in entry.Value.AsObject())
                {
                    FieldInfo field = fields.Find(f => f.Name == fieldEntry.Key || f.Name == "_" + fieldEntry.Key)
                        ?? throw new InvalidDataException(obj.name + ": " + entry.Key + " has no field " + fieldEntry.Key);
                    if (typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        references.Add((component, field, fieldEntry.Value));
                    }
                    else
                    {
                        field.SetValue(component, Convert(fieldEntry.Value, field.FieldType));
                    }
                }
                foreach (FieldInfo field in fields)
                {
                    if (typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType == typeof(GameObject))
                    {
                        if (!entry.Value.AsObject().ContainsKey(field.Name))
                        {
                            references.Add((component, field, null));
                        }
                    }
                }
            }
            foreach (var child in json["children"]?.AsObject() ?? new JsonObject())
            {
                var childObject = new GameObject(child.Key, true);
                childObject.transform.SetParent(t, false);
                Fill(childObject, child.Value.AsObject(), references);
            }
        }

        /// <summary>
        /// A component or object of the tree: the child that the value names, else the child
        /// named as the field, else the object's own component of the field's type. An asset
        /// (a sprite, a clip) is a blank named by the value.
        /// </summary>
        static Object Reference(GameObject root, Component component, FieldInfo field, JsonNode value)
        {
            Type type = field.FieldType;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = (string)value;
                return asset;
            }
            Transform named = Named(root.transform, value == null ? field.Name : (string)value);
            if (named == null && value != null)
            {
                throw new InvalidDataException(root.name + ": no child " + value);
            }
            GameObject target = named == null ? component.gameObject : named.gameObject;
            return type == typeof(GameObject) ? (named == null ? null : target) : target.GetComponent(type);
        }

        static Transform Named(Transform at, string name)
        {
            foreach (Transform child in at.children)
            {
                Transform found = child.name == name ? child : Named(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static Type FindType(string name)
        {
            foreach (Type type in game.GetTypes())
            {
                if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            foreach (Type type in typeof(Object).Assembly.GetTypes())
            {
                if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            throw new InvalidDataException("No component class " + name);
        }

        static object Convert(JsonNode value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, (string)value);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                float[] n = value.AsArray().Select(v => v.GetValue<float>()).ToArray();
                return type == typeof(Vector2) ? new Vector2(n[0], n[1])
                    : type == typeof(Vector3) ? new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0)
                    : (object)new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            }
            if (type.IsArray)
            {
                JsonNode[] items = value is JsonArray array ? array.ToArray() : new[] { value };
                var result = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    result.SetValue(Convert(items[i], type.GetElementType()), i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in value.AsArray())
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (var entry in value.AsObject())
                {
                    dictionary[entry.Key] = Convert(entry.Value, type.GetGenericArguments()[1]);
                }
                return dictionary;
            }
            return value.Deserialize(type);
        }
    }
}
