// Stand-in only, not a Unity name: the headless player that does the engine host's part. It
// starts the game (the static reset that Unity's domain reload does, the save folder, the
// [RuntimeInitializeOnLoadMethod] methods), runs frames of 1/60 s of simulated time, delivers
// key presses and taps, calls the MonoBehaviour messages and runs the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Player
    {
        public const float Frame_Seconds = 1f / 60f;

        internal static readonly List<GameObject> sceneRoots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Action> _deferred = new List<Action>();
        static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static float _fixedAccumulator;
        static int _frameCount;

        /// <summary>
        /// Every line that Debug and the stand-ins printed since the start.
        /// </summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>
        /// Exceptions thrown by the game's messages and coroutines, which are logged and do not
        /// stop the frame, as in Unity.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static TextWriter output = Console.Out;

        public static bool hasQuit { get; internal set; }

        /// <summary>
        /// The scene's root objects.
        /// </summary>
        public static IReadOnlyList<GameObject> rootObjects { get { return sceneRoots; } }

        /// <summary>
        /// Starts the game afresh: resets the game assembly's static fields and reruns its static
        /// initialisers, sets the save folder (default save/ under the working directory) and
        /// calls the [RuntimeInitializeOnLoadMethod] methods.
        /// </summary>
        public static void Start(Assembly game, string saveFolder = null, int seed = 0)
        {
            sceneRoots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            _coroutines.Clear();
            _deferred.Clear();
            _pendingKeys.Clear();
            keysDown.Clear();
            log.Clear();
            exceptions.Clear();
            hasQuit = false;
            _fixedAccumulator = 0;
            _frameCount = 0;
            Time.Reset();
            Random.InitState(seed);
            Physics2D.Reset();
            Animator.Reset();
            Resources.Reset();
            Prefabs.game = game;
            Camera.Reset();
            Purchasing.UnityPurchasing.storePays = false;
            Application.persistentDataPath = Path.GetFullPath(saveFolder ?? "save");
            Directory.CreateDirectory(Application.persistentDataPath);
            ResetStatics(game);
            foreach (Type type in game.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                    {
                        Invoke(method, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sets every static field of the game to its default, then runs each static initialiser
        /// again (called through its code pointer: reflection will not run one twice).
        /// </summary>
        static unsafe void ResetStatics(Assembly game)
        {
            var types = new List<Type>();
            foreach (Type type in game.GetTypes())
            {
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                types.Add(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
            }
            foreach (Type type in types)
            {
                if (type.TypeInitializer != null)
                {
                    var initialiser = (delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer();
                    initialiser();
                }
            }
        }

        /// <summary>
        /// Runs frames for the given seconds of real time, or until the game quits.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Frame_Seconds);
            for (int i = 0; i < frames && !hasQuit; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            if (hasQuit)
            {
                return;
            }
            _frameCount++;
            Time.unscaledDeltaTime = Frame_Seconds;
            Time.realtimeSinceStartup += Frame_Seconds;
            float scaledDelta = Frame_Seconds * Time.timeScale;

            _fixedAccumulator += scaledDelta;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = scaledDelta;
            Time.time += scaledDelta;

            keysDown.Clear();
            keysDown.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
            foreach (Action action in _deferred.ToArray())
            {
                _deferred.Remove(action);
                Guard(action);
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.enableCalled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    SendMessage(mb, "Start");
                }
            }
            Broadcast("Update");
            RunCoroutines();
            Animator.RunEvents();
            Broadcast("LateUpdate");

            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj == null)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    go.DestroyNow();
                }
                else if (obj is Component c)
                {
                    (c as Behaviour)?.Deactivate();
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        SendMessage(mb, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else
                {
                    obj.destroyed = true;
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            keysDown.Clear();
        }

        /// <summary>
        /// Sends the message to the behaviours that are enabled and started when the phase
        /// begins: one enabled during the phase gets it from the next frame on.
        /// </summary>
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.FindAll(b => b.enableCalled && b.started))
            {
                if (mb.enableCalled && !mb.destroyed)
                {
                    SendMessage(mb, message);
                }
            }
        }

        /// <summary>
        /// Presses a key for the next frame (Input.GetKeyDown).
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        /// <summary>
        /// A tap on the object, as the EventSystem gives it: pointer down, up and click, each to
        /// the handlers of the nearest object up the hierarchy that has one. False if the object
        /// is not active in the hierarchy, or if something covers it (see Cover).
        /// </summary>
        public static bool Tap(GameObject target)
        {
            return PointerDown(target)
                && Pointer<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()))
                && Pointer<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
        }

        /// <summary>
        /// A pointer down on the object, with no release.
        /// </summary>
        public static bool PointerDown(GameObject target)
        {
            return target != null && target.activeInHierarchy && Cover(target) == null
                && Pointer<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
        }

        /// <summary>
        /// What takes a tap on the active object instead, as the EventSystem's raycast to the
        /// topmost target would: an active Image (every Image is a raycast target) that no
        /// CanvasGroup above it keeps from blocking raycasts, stretched over its parent, and drawn
        /// over the object. A parent that is a root canvas stands for the whole screen; under any
        /// other parent, only what lies under that parent is covered. Drawing order is that of the root canvases' sortingOrder, then
        /// of the hierarchy, children over their parent. Null when nothing covers the object.
        /// </summary>
        public static GameObject Cover(GameObject target)
        {
            var drawn = new List<Transform>();
            foreach (GameObject root in sceneRoots.OrderBy(r => r.GetComponent<Canvas>()?.sortingOrder ?? 0))
            {
                drawn.AddRange(root.GetComponentsInChildren<Transform>());
            }
            for (int i = drawn.Count - 1; i > drawn.IndexOf(target.transform); i--)
            {
                if (Covers(drawn[i], target.transform))
                {
                    return drawn[i].gameObject;
                }
            }
            return null;
        }

        static bool Covers(Transform cover, Transform target)
        {
            var rect = (RectTransform)cover;
            if (cover.GetComponent<UI.Image>() == null || rect.anchorMin != Vector2.zero || rect.anchorMax != Vector2.one || Under(cover, target))
            {
                return false;
            }
            for (Transform t = cover; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            Transform area = cover.parent;
            return (area.parent == null && area.GetComponent<Canvas>() != null) || Under(target, area);
        }

        static bool Under(Transform t, Transform ancestor)
        {
            while (t != null && t != ancestor)
            {
                t = t.parent;
            }
            return t != null;
        }

        static bool Pointer<T>(GameObject target, Action<T> send)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.components.OfType<T>().ToArray();
                if (handlers.Length > 0)
                {
                    foreach (T handler in handlers)
                    {
                        Guard(() => send(handler));
                    }
                    break;
                }
            }
            return true;
        }

        internal static void Defer(Action action)
        {
            _deferred.Add(action);
        }

        internal static void Print(string line)
        {
            log.Add(line);
            output.WriteLine(line);
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            exceptions.Add(e);
            string where = new System.Diagnostics.StackTrace(e, false).GetFrame(0)?.GetMethod()?.DeclaringType?.Name;
            Print("Exception: " + e.GetType().Name + ": " + e.Message + (where == null ? "" : " (in " + where + ")"));
        }

        static void Invoke(MethodInfo method, object target, object[] args)
        {
            Guard(() => method.Invoke(target, args));
        }

        /// <summary>
        /// Calls a message by name on the most derived class that declares it, private or not.
        /// </summary>
        internal static void SendMessage(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method != null)
            {
                Invoke(method, target, args);
            }
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            if (_messages.TryGetValue((type, message), out MethodInfo method))
            {
                return method;
            }
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount)
                    {
                        method = m;
                        break;
                    }
                }
            }
            _messages[(type, message)] = method;
            return method;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (c.owner == (object)owner && (routine == null || c.routine == routine))
                {
                    c.done = true;
                }
            }
            foreach (Coroutine c in _coroutines)
            {
                if (c.nested && c.waiter != null && c.waiter.done)
                {
                    c.done = true;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (!c.done && c.owner.destroyed)
                {
                    c.done = true;
                }
                if (!c.done && IsReady(c))
                {
                    Step(c);
                }
            }
            _coroutines.RemoveAll(c => c.done);
        }

        static bool IsReady(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case Coroutine child:
                    return child.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case WaitForSeconds _:
                    return _frameCount > c.yieldFrame && Time.time >= c.resumeTime;
                default:
                    return _frameCount > c.yieldFrame;
            }
        }

        /// <summary>
        /// Runs the coroutine until it waits or ends.
        /// </summary>
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                bool more = false;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.done = true;
                    if (c.waiter != null && !c.waiter.done && c.waiter.waitingOn == c)
                    {
                        Step(c.waiter);
                    }
                    return;
                }
                object current = c.routine.Current;
                c.yieldFrame = _frameCount;
                c.waitingOn = current;
                switch (current)
                {
                    case WaitForSeconds wait:
                        c.resumeTime = Time.time + wait.seconds;
                        return;
                    case Coroutine child:
                        if (!child.done)
                        {
                            child.waiter = c;
                            return;
                        }
                        break;
                    case CustomYieldInstruction custom:
                        if (custom.keepWaiting)
                        {
                            return;
                        }
                        break;
                    case IEnumerator nested:
                        Coroutine inner = StartCoroutine(c.owner, nested);
                        inner.nested = true;
                        c.waitingOn = inner;
                        if (!inner.done)
                        {
                            inner.waiter = c;
                            return;
                        }
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// GameObject.Find: an active object by name, or by a path of names ("A/B", or "/A/B"
        /// from a root).
        /// </summary>
        internal static GameObject FindActive(GameObject root, string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            return FindPath(root, parts, 0, !name.StartsWith("/"));
        }

        static GameObject FindPath(GameObject at, string[] parts, int index, bool anyDepth)
        {
            if (!at.activeInHierarchy)
            {
                return null;
            }
            if (at.name == parts[index])
            {
                if (index == parts.Length - 1)
                {
                    return at;
                }
                foreach (Transform child in at.transform.children)
                {
                    GameObject found = FindPath(child.gameObject, parts, index + 1, false);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            if (anyDepth)
            {
                foreach (Transform child in at.transform.children)
                {
                    GameObject found = FindPath(child.gameObject, parts, index, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        internal static void CollectWithTag(GameObject root, string tag, List<GameObject> list)
        {
            if (!root.activeInHierarchy)
            {
                return;
            }
            if (root.CompareTag(tag))
            {
                list.Add(root);
            }
            foreach (Transform child in root.transform.children)
            {
                CollectWithTag(child.gameObject, tag, list);
            }
        }
    }

    /// <summary>
    /// Marks a static method that the Player calls when the game starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
