// Stand-in for the Unity engine: GameObject, Component, Transform and the behaviour base classes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_placeholder;
        internal bool m_inScene;
        internal List<Component> m_registered;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object here starts with a RectTransform, unlike Unity, where a new GameObject
            // gets a plain Transform and only UI objects get a RectTransform.
            RectTransform t = new RectTransform();
            t.m_gameObject = this;
            m_components.Add(t);
            if (inScene)
            {
                SetInScene(true);
            }
        }

        // Adds this object to the scene's roots or takes it out; activeInHierarchy reads the flag.
        internal void SetInScene(bool inScene)
        {
            m_inScene = inScene;
            if (inScene)
            {
                Engine.s_roots.Add(this);
            }
            else
            {
                Engine.s_roots.Remove(this);
            }
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_isAsset || m_destroyed || !m_activeSelf)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? m_inScene : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            if (value)
            {
                Engine.OnActivated(this);
            }
            else
            {
                Engine.StopInactiveCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return transform;
            }
            Component c = Engine.Attach(this, type);
            Engine.FillPlaceholderFields(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            // When no live component matches, this stub may add one (if Engine.CanAddTo allows it)
            // and return it, unlike Unity, which returns null.
            return Engine.CanAddTo(this, type) ? AddComponent(type) : null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentInChildren(type, includeInactive, false);
        }

        // A component asking for a part in its children gets it on a child of its own, as a prefab holds it.
        internal Component GetComponentInChildren(Type type, bool includeInactive, bool onChild)
        {
            Component found = FindInTree(type, includeInactive, true);
            // A missing component is created here when Engine.CanAddTo allows it, either on this
            // object or on a new placeholder child, unlike Unity, which returns null.
            if (found == null && Engine.CanAddTo(this, type))
            {
                found = onChild ? Engine.Placeholder(type.Name, transform).AddComponent(type) : AddComponent(type);
            }
            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInTree(list, includeInactive, true);
            return list.ToArray();
        }

        internal Component FindInTree(Type type, bool includeInactive, bool includeSelfWhenInactive)
        {
            if (!includeInactive && !m_activeSelf && !includeSelfWhenInactive)
            {
                return null;
            }
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            foreach (Transform child in transform.m_children)
            {
                Component c = child.gameObject.FindInTree(type, includeInactive, false);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        internal void CollectInTree<T>(List<T> list, bool includeInactive, bool includeSelfWhenInactive)
        {
            if (!includeInactive && !m_activeSelf && !includeSelfWhenInactive)
            {
                return;
            }
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in transform.m_children.ToArray())
            {
                child.gameObject.CollectInTree(list, includeInactive, false);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.CallMessage(mb, methodName, value == null ? null : new[] { value }, true);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                GameObject found = FindActive(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_activeSelf || go.m_destroyed)
            {
                return null;
            }
            // The name is compared whole, so a path such as Parent/Child never matches here,
            // unlike Unity's GameObject.Find, which accepts hierarchy paths.
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform.m_children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) { m_gameObject.name = value; } }
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)m_gameObject.GetComponentInChildren(typeof(T), includeInactive, true); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { m_gameObject.SendMessage(methodName, value); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // World position is the sum of local positions up the parent chain, ignoring rotation
            // and scale, unlike Unity, which applies the parent's full transform.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                gameObject.SetInScene(false);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            else if (!gameObject.m_isAsset)
            {
                gameObject.SetInScene(true);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (!wasActive && gameObject.activeInHierarchy)
            {
                Engine.OnActivated(gameObject);
            }
        }

        public Transform GetChild(int index) { return m_children[index]; }
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(Mathf.Clamp(index, 0, m_parent.m_children.Count), this);
            }
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string name)
        {
            // Only direct children are matched, by exact name, unlike Unity's Transform.Find,
            // which also follows paths separated by slashes.
            return m_children.Find(c => c.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Rect rect
        {
            // The size comes from sizeDelta alone with a centred pivot, so anchors and the pivot
            // setting play no part, unlike Unity, where rect depends on both.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain flag, so toggling it calls no OnEnable or OnDisable, unlike Unity, which
        /// calls them for a MonoBehaviour on an active object.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_awakePending;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_done = true;
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.s_invokes.Add(new Engine.PendingInvoke { due = Time.time + time, owner = this, method = methodName });
        }
    }
}
