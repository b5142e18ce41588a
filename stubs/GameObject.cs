// Stand-in for Unity's GameObject: a plain, headless replacement written for this project.
// Every GameObject here carries a RectTransform as its transform. Activation runs the lifecycle
// as Unity does: Awake once on first activation (after the placeholders are filled), OnEnable and
// OnDisable as the object's active-in-hierarchy state changes, OnDestroy on an awoken one's destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's components, active flag and tag, and drives the component lifecycle from
    /// activation: SetActive, and AddComponent on an active object, call into the components;
    /// RefreshActivation walks the tree top-down and returns as soon as a component's callback
    /// changes the object's own active state; DestroyNow deactivates first, then marks the whole
    /// tree destroyed, detaches it and drops it from the scene roots.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        /// <summary>
        /// A root that is kept outside the scene (a prefab from Resources, or a tree being built).
        /// </summary>
        internal bool isAsset;
        string _tag = "Untagged";
        readonly Transform _transform;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, where Unity gives objects outside a UI a
            // plain Transform.
            _transform = new RectTransform();
            Attach(_transform);
            if (!asset)
            {
                Player.sceneRoots.Add(this);
            }
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelf_ || destroyed)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted here, while Unity throws when the tag is not defined in the
            // project's tag list.
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            activeSelf_ = value;
            RefreshActivation();
        }

        internal void Attach(Component component)
        {
            component.gameObject_ = this;
            components.Add(component);
            if (component is MonoBehaviour mb)
            {
                Player.behaviours.Add(mb);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (activeInHierarchy)
            {
                component.Activate();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in _transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            CollectInChildren(list);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in _transform.children)
            {
                child.gameObject.CollectInChildren(list);
            }
        }

        /// <summary>
        /// Brings every component of this object and its children in line with their
        /// active-in-hierarchy state: Awake and OnEnable, or OnDisable.
        /// </summary>
        internal void RefreshActivation()
        {
            bool active = activeInHierarchy;
            foreach (Component c in components.ToArray())
            {
                if (active)
                {
                    c.Activate();
                }
                else
                {
                    c.Deactivate();
                }
                if (activeInHierarchy != active)
                {
                    return;
                }
            }
            foreach (Transform child in _transform.children.ToArray())
            {
                if (child.parent == _transform)
                {
                    child.gameObject.RefreshActivation();
                }
            }
        }

        /// <summary>
        /// Destroys this object, its components and its children now (Destroy queues this for
        /// the end of the frame).
        /// </summary>
        internal void DestroyNow()
        {
            activeSelf_ = false;
            RefreshActivation();
            DestroyTree();
            _transform.SetParent(null, false);
            Player.sceneRoots.Remove(this);
        }

        void DestroyTree()
        {
            foreach (Transform child in _transform.children)
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    Player.SendMessage(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            destroyed = true;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Player.sceneRoots.ToArray())
            {
                GameObject found = Player.FindActive(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject root in Player.sceneRoots.ToArray())
            {
                Player.CollectWithTag(root, tag, list);
            }
            return list.ToArray();
        }
    }
}
