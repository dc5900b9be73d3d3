// Stand-in for the Unity engine: the player loop (frames, lifecycle messages, coroutines, Invoke),
// Instantiate and the placeholders that stand in for the missing scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine (not Unity's API): frames, pausing, prefab compositions.</summary>
    public static class Engine
    {
        internal struct PendingInvoke
        {
            public float due;
            public MonoBehaviour owner;
            public string method;
        }

        private const int MAX_PLACEHOLDER_DEPTH = 12;
        private const BindingFlags ALL_INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> s_animators = new List<Animator>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
        internal static readonly List<AsyncOperation> s_pendingOperations = new List<AsyncOperation>();
        internal static readonly ConcurrentQueue<string[]> s_messages = new ConcurrentQueue<string[]>();
        private static readonly Dictionary<string, Type[]> s_prefabs = new Dictionary<string, Type[]>();
        private static readonly HashSet<string> s_inactive = new HashSet<string>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool s_inFrame;

        public static GameObject[] Roots { get { return s_roots.ToArray(); } }

        /// <summary>Registers the component types that the prefab at a Resources path holds, each on its own child.</summary>
        public static void RegisterPrefab(string path, params Type[] componentTypes)
        {
            s_prefabs[path] = componentTypes;
            Resources.ForgetPrefab(path);
        }

        /// <summary>Makes the child holding that registered component start inactive, as in the prefab.</summary>
        public static void RegisterInactive(string path, Type componentType)
        {
            s_inactive.Add(path + "|" + componentType.FullName);
        }

        /// <summary>A placeholder object in the scene: missing components are added when asked for.</summary>
        public static GameObject Placeholder(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.m_placeholder = true;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        #region Frames

        public static void Step(float seconds)
        {
            s_inFrame = true;
            Time.s_frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Unscaled time here grows only by the stepped seconds, not by the wall clock that
            // Unity's realtimeSinceStartup follows. So a WaitForSecondsRealtime of 2 s ends after
            // about 60 steps of 1/30 s, however fast the host runs them.
            Time.realtimeSinceStartup += seconds;

            // Every pending operation is reported done at the next step, and coroutines waiting on
            // one resume in that same step. A Unity AsyncOperation, by contrast, stays unfinished
            // until its work completes, which can take many frames.
            foreach (AsyncOperation op in s_pendingOperations.ToArray())
            {
                op.isDone = true;
            }
            s_pendingOperations.Clear();

            while (s_messages.TryDequeue(out string[] message))
            {
                GameObject target = GameObject.Find(message[0]);
                if (target != null)
                {
                    target.SendMessage(message[1], message[2]);
                }
            }

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started && !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.m_started = true;
                    object result = CallMessage(mb, "Start", null, false);
                    if (result is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started && !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    CallMessage(mb, "Update", null, false);
                }
            }

            foreach (PendingInvoke invoke in s_invokes.ToArray())
            {
                if (invoke.due <= Time.time)
                {
                    s_invokes.Remove(invoke);
                    if (!invoke.owner.m_destroyed)
                    {
                        CallMessage(invoke.owner, invoke.method, null, true);
                    }
                }
            }

            ResumeCoroutines(false);

            // The stored normalised time grows by deltaTime times speed with no division by a clip
            // length. Unity's normalised state time counts whole plays of the state instead. With
            // speed 1, 60 steps of 1/30 s bring it to 2 here, where a 2 s clip in Unity would
            // reach 1.
            foreach (Animator animator in s_animators.ToArray())
            {
                if (animator.enabled && !animator.m_destroyed && animator.gameObject.activeInHierarchy)
                {
                    animator.m_normalizedTime += Time.deltaTime * animator.speed;
                }
            }

            ResumeCoroutines(true);
            s_inFrame = false;
            Input.EndFrame();
        }

        /// <summary>The host pausing or resuming the application.</summary>
        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", new object[] { paused });
        }

        internal static void Broadcast(string message, object[] args)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy)
                {
                    CallMessage(mb, message, args, true);
                }
            }
        }

        /// <summary>Destroys the scene and clears the engine's state, the time, the input and the loaded preferences.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                DestroyObject(root);
            }
            s_roots.Clear();
            s_behaviours.Clear();
            s_animators.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingOperations.Clear();
            while (s_messages.TryDequeue(out _))
            {
            }
            s_prefabs.Clear();
            s_inactive.Clear();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Camera.s_main = null;
        }

        #endregion

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_methodCache.TryGetValue((type, name, argCount), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(ALL_INSTANCE | BindingFlags.Static))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methodCache[(type, name, argCount)] = found;
            return found;
        }

        internal static object CallMessage(object target, string name, object[] args, bool allowArg)
        {
            int count = args == null ? 0 : args.Length;
            MethodInfo method = FindMethod(target.GetType(), name, count);
            if (method == null && count == 1 && allowArg)
            {
                method = FindMethod(target.GetType(), name, 0);
                args = null;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(method.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        #endregion

        #region Components and lifecycle

        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is Animator animator)
            {
                s_animators.Add(animator);
            }
            return c;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.m_isAsset)
            {
                if (c.gameObject.activeInHierarchy)
                {
                    Awake(mb);
                }
                else
                {
                    mb.m_awakePending = true;
                }
            }
        }

        /// <summary>
        /// Only Awake is sent. Unity sends OnEnable right after Awake to an enabled component, but
        /// neither this method nor the frame loop above does.
        /// </summary>
        private static void Awake(MonoBehaviour mb)
        {
            mb.m_awakePending = false;
            mb.m_awoken = true;
            s_behaviours.Add(mb);
            CallMessage(mb, "Awake", null, false);
        }

        internal static void OnActivated(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            AwakeTree(go);
        }

        private static void AwakeTree(GameObject go)
        {
            if (!go.m_activeSelf)
            {
                return;
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_awakePending && !mb.m_destroyed)
                {
                    Awake(mb);
                }
            }
        }

        internal static bool CanAddTo(GameObject go, Type type)
        {
            return go.m_placeholder && !go.m_destroyed && typeof(Component).IsAssignableFrom(type)
                && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
        }

        /// <summary>
        /// Destruction takes effect at once, children first, as with Unity's DestroyImmediate.
        /// Unity's Destroy waits until the end of the current frame, so there later code in the
        /// same frame still sees the object.
        /// </summary>
        internal static void DestroyObject(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    DestroyObject(child.gameObject);
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.m_destroyed = true;
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
                go.SetInScene(false);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.m_awoken)
                {
                    // Unity sends OnDisable before OnDestroy to an enabled behaviour on an active
                    // object. Here only OnDestroy is sent, and only to behaviours that were
                    // awoken.
                    CallMessage(mb, "OnDestroy", null, false);
                }
                s_behaviours.Remove(mb);
                s_invokes.RemoveAll(i => i.owner == mb);
            }
            if (c is Animator animator)
            {
                s_animators.Remove(animator);
            }
            c.m_destroyed = true;
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go)
            {
                return CloneTree(go, parent, go.name + "(Clone)");
            }
            if (original is Component c)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                CloneTree(c.gameObject, parent, c.gameObject.name + "(Clone)", map);
                return map[c];
            }
            // An asset that is neither a GameObject nor a Component is copied field by field, so a
            // list or other reference it holds is shared with the original. Unity's Instantiate
            // gives such a copy its own serialized data.
            Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.m_destroyed = false;
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, string name, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject root = CopyNode(source, map, pairs);
            root.name = name;
            if (source.m_registered != null)
            {
                root.m_registered = source.m_registered.ConvertAll(r => (Component)map[r]);
            }
            foreach (Component[] pair in pairs)
            {
                foreach (FieldInfo f in SerializedFields(pair[0].GetType()))
                {
                    // Plain serialized values are copied by reference, so a serialized List<int>,
                    // int[] or serializable class instance ends up shared by the original and the
                    // clone. Unity's Instantiate gives the clone its own copy. Only arrays and
                    // generic lists of Objects get new containers here, remapped into the clone.
                    f.SetValue(pair[1], Remap(f.GetValue(pair[0]), map));
                }
                // The engine types' own state: values and assets are copied, arrays of values cloned; other references (events, lists) stay the clone's own.
                for (Type t = pair[0].GetType(); t != typeof(Component); t = t.BaseType)
                {
                    if (t.Assembly == typeof(Engine).Assembly && t != typeof(MonoBehaviour))
                    {
                        foreach (FieldInfo f in t.GetFields(ALL_INSTANCE))
                        {
                            object value = f.GetValue(pair[0]);
                            if (value is Array array && array.GetType().GetElementType().IsValueType)
                            {
                                f.SetValue(pair[1], array.Clone());
                            }
                            else if (value == null || value is Object || value is string || value is ValueType)
                            {
                                f.SetValue(pair[1], Remap(value, map));
                            }
                        }
                    }
                }
            }
            if (parent != null)
            {
                root.transform.m_parent = parent;
                parent.m_children.Add(root.transform);
            }
            else
            {
                root.SetInScene(true);
            }
            MarkPendingAwake(root);
            OnActivated(root);
            return root;
        }

        private static GameObject CopyNode(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.m_activeSelf = source.m_activeSelf;
            copy.m_placeholder = source.m_placeholder;
            Transform from = source.transform, to = copy.transform;
            // Of the transform, only position, scale and size carry over. Rotation and any other
            // RectTransform settings are not copied from the source, whereas Unity's Instantiate
            // copies the whole transform.
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component nc = Attach(copy, c.GetType());
                map[c] = nc;
                pairs.Add(new[] { c, nc });
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyNode(child.gameObject, map, pairs);
                childCopy.transform.m_parent = to;
                to.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void MarkPendingAwake(GameObject go)
        {
            foreach (Component c in go.m_components)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.m_awakePending = true;
                }
            }
            foreach (Transform child in go.transform.m_children)
            {
                MarkPendingAwake(child.gameObject);
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        // The serialized fields of a type and its bases outside the engine: public or [SerializeField], not [NonSerialized]; readonly ones only for JSON.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool withReadonly = false)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(ALL_INSTANCE))
                {
                    if ((withReadonly || !f.IsInitOnly) && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return f;
                    }
                }
            }
        }

        #endregion

        #region Placeholders

        internal static GameObject CreatePrefabAsset(string path)
        {
            GameObject asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
            asset.m_isAsset = true;
            asset.m_placeholder = true;
            if (s_prefabs.TryGetValue(path, out Type[] types))
            {
                asset.m_registered = new List<Component>();
                foreach (Type type in types)
                {
                    GameObject child = NewChild(asset, type.Name);
                    child.m_activeSelf = !s_inactive.Contains(path + "|" + type.FullName);
                    asset.m_registered.Add(Attach(child, type));
                }
                foreach (Component c in asset.m_registered)
                {
                    FillPlaceholderFields(c);
                }
            }
            return asset;
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, false);
            child.m_placeholder = true;
            child.m_isAsset = parent.m_isAsset;
            child.transform.m_parent = parent.transform;
            parent.transform.m_children.Add(child.transform);
            return child;
        }

        internal static void FillPlaceholderFields(Component c)
        {
            GameObject go = c.gameObject;
            if (!go.m_placeholder)
            {
                return;
            }
            int depth = 0;
            GameObject registry = null;
            for (Transform t = go.transform; t != null; t = t.m_parent, depth++)
            {
                if (registry == null && t.gameObject.m_registered != null)
                {
                    registry = t.gameObject;
                }
            }
            if (depth > MAX_PLACEHOLDER_DEPTH)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                object filled = FillValue(c, f, registry);
                if (filled != null)
                {
                    f.SetValue(c, filled);
                }
            }
        }

        private static object FillValue(Component owner, FieldInfo f, GameObject registry)
        {
            Type t = f.FieldType;
            object value = f.GetValue(owner);
            Type element = t.IsArray ? t.GetElementType()
                : (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null);
            if (element != null)
            {
                if (value != null && ((IList)value).Count > 0)
                {
                    return null;
                }
                List<object> items = FillList(owner, element, f.Name, registry);
                if (items == null)
                {
                    return null;
                }
                IList result = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    if (t.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            if (!typeof(Object).IsAssignableFrom(t) || !Object.IsNull(value as Object))
            {
                return null;
            }
            return FillOne(owner, t, f.Name, registry);
        }

        private static List<object> FillList(Component owner, Type element, string name, GameObject registry)
        {
            if (!typeof(Object).IsAssignableFrom(element))
            {
                return element.IsValueType ? new List<object> { Activator.CreateInstance(element) } : null;
            }
            List<object> items = new List<object>();
            if (typeof(Component).IsAssignableFrom(element) && !typeof(Transform).IsAssignableFrom(element) && registry != null)
            {
                items.AddRange(registry.m_registered.FindAll(r => element.IsInstanceOfType(r) && r != owner));
            }
            else if (!typeof(Component).IsAssignableFrom(element) && element != typeof(GameObject))
            {
                items.AddRange(Resources.FindAssets(element));
            }
            if (items.Count == 0)
            {
                object one = FillOne(owner, element, name, null);
                if (one != null)
                {
                    items.Add(one);
                }
            }
            return items;
        }

        private static object FillOne(Component owner, Type t, string name, GameObject registry)
        {
            GameObject go = owner.gameObject;
            if (t == typeof(GameObject))
            {
                return NewChild(go, name);
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                return NewChild(go, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (registry != null)
                {
                    Component registered = registry.m_registered.Find(r => t.IsInstanceOfType(r) && r != owner);
                    if (registered != null)
                    {
                        return registered;
                    }
                }
                for (Transform up = go.transform; up != null; up = up.m_parent)
                {
                    foreach (Component c in up.gameObject.m_components)
                    {
                        if (c != owner && t.IsInstanceOfType(c))
                        {
                            return c;
                        }
                    }
                }
                if (!CanAddTo(go, t))
                {
                    return null;
                }
                GameObject child = NewChild(go, name);
                Component added = Attach(child, t);
                FillPlaceholderFields(added);
                OnComponentAdded(added);
                return added;
            }
            List<Object> assets = Resources.FindAssets(t);
            return assets.Count > 0 ? assets[0] : Resources.Blank(t, name);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = owner };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == owner)
                {
                    c.m_done = true;
                }
            }
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (!c.m_owner.gameObject.activeInHierarchy)
                {
                    c.m_done = true;
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy))
                {
                    c.m_done = true;
                }
                if (!c.m_done && IsReady(c, endOfFrame))
                {
                    Advance(c);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            object wait = c.m_wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame && Time.s_frameCount >= c.m_frame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= c.m_resumeAt - 0.0001f;
            }
            if (wait is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartup >= c.m_resumeAt - 0.0001f;
            }
            if (wait is Coroutine other)
            {
                return other.m_done;
            }
            if (wait is AsyncOperation op)
            {
                return op.isDone;
            }
            return Time.s_frameCount >= c.m_frame;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.m_done = true;
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0)
                    {
                        c.m_done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.m_wait = current;
                c.m_frame = s_inFrame && current is WaitForEndOfFrame ? Time.s_frameCount : Time.s_frameCount + 1;
                if (current is WaitForSeconds ws)
                {
                    c.m_resumeAt = Time.time + ws.m_seconds;
                }
                else if (current is WaitForSecondsRealtime wr)
                {
                    c.m_resumeAt = Time.realtimeSinceStartup + wr.m_seconds;
                }
                return;
            }
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal float m_resumeAt;
        internal bool m_done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSecondsRealtime(float time)
        {
            m_seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        /// <summary>
        /// Unity exposes this count publicly as Time.frameCount. Here it stays internal, read only
        /// by the engine's own frame and coroutine checks.
        /// </summary>
        internal static int s_frameCount;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            s_frameCount = 0;
            deltaTime = time = realtimeSinceStartup = 0f;
            timeScale = 1f;
        }
    }
}
