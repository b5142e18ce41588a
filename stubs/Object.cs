// Stand-in for Unity's UnityEngine.Object: a plain, headless replacement written for this project.
// A destroyed object compares equal to null; Destroy takes effect at the end of the frame;
// Instantiate copies an object tree as Unity does (serialized fields only, references into the
// copied tree pointing at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives objects Unity's null semantics through the destroyed flag, and clones object trees in
    /// two passes: CloneTree builds bare copies of every object and component as assets, so none
    /// activates yet, while recording original-to-copy pairs in a map; then each non-Transform
    /// component's serialized fields are copied through that map; only after that is the root
    /// parented or added to the scene and its activation refreshed.
    /// </summary>
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity prints the namespace-qualified type, as in "Cube (UnityEngine.Transform)";
            // this gives only the short type name.
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Player.destroyQueue.Add(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // Only a GameObject or a component can be cloned here; any other Object, such as a
            // ScriptableObject, is taken as null and throws, whereas Unity clones any Object.
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    Serialization.CopyFields(from, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.isAsset = false;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                Player.sceneRoots.Add(copy);
            }
            copy.RefreshActivation();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            map[source] = copy;
            copy.activeSelf_ = source.activeSelf_;
            copy.tag = source.tag;
            ((RectTransform)copy.transform).CopyLayout(source.transform);
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                if (component is Behaviour b)
                {
                    ((Behaviour)clone).enabled_ = b.enabled_;
                }
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    /// <summary>
    /// Which fields Unity serializes, how they are copied by Instantiate, and the placeholders
    /// that stand in for a missing scene's references.
    /// </summary>
    static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (_fields.TryGetValue(type, out List<FieldInfo> list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            bool engineType = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsDefined(typeof(SerializeField));
                    if (engineType ? marked : (f.IsPublic || marked) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            _fields[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsValueType || type.Assembly == typeof(Object).Assembly || type.Assembly == typeof(object).Assembly)
            {
                return value;
            }
            object newValue = Activator.CreateInstance(type, true);
            CopyFields(value, newValue, map);
            return newValue;
        }

        /// <summary>
        /// Gives each unset serialized reference field a blank: a component of the object (or,
        /// for the game's own types, of a parent), else a new child named as the field; a new
        /// child for a GameObject; a blank asset; an empty list or array.
        /// </summary>
        internal static void FillPlaceholders(Component component)
        {
            foreach (FieldInfo f in SerializedFields(component.GetType()))
            {
                Type t = f.FieldType;
                // Unity has no such step and leaves an unassigned reference field null; here a
                // field counts as unset when it is null or holds a destroyed object, and only
                // Object references and arrays or lists of them are filled.
                if (f.GetValue(component) is object current && !(current is Object o && o == null))
                {
                    continue;
                }
                if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
                {
                    f.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
                {
                    f.SetValue(component, Activator.CreateInstance(t));
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    f.SetValue(component, Placeholder(component, f.Name, t));
                }
            }
        }

        static Object Placeholder(Component owner, string fieldName, Type t)
        {
            if (t == typeof(GameObject))
            {
                return NewChild(owner, fieldName).gameObject;
            }
            if (!typeof(Component).IsAssignableFrom(t))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = fieldName;
                return asset;
            }
            bool gameType = t.Assembly != typeof(Object).Assembly;
            for (Transform at = owner.transform; at != null; at = gameType ? at.parent : null)
            {
                Component found = at.gameObject.GetComponent(t);
                if (found != null)
                {
                    return found;
                }
            }
            Type concrete = t == typeof(Collider2D) ? typeof(BoxCollider2D) : t == typeof(Renderer) ? typeof(SpriteRenderer) : t;
            if (concrete.IsAbstract)
            {
                return null;
            }
            return NewChild(owner, fieldName).gameObject.AddComponent(concrete);
        }

        static Transform NewChild(Component owner, string name)
        {
            var child = new GameObject(name, true);
            child.isAsset = owner.gameObject.isAsset;
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }
    }

    /// <summary>
    /// Marks a private field that Unity serializes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
