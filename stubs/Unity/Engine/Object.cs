// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Unity's null rules, activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objName;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return exists != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in GameObject.all.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is T t && !c.destroyed) return t;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        /// <summary>
        /// The rotation argument is ignored. Only the clone root's world position is set.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original, null);
            GameObject go = clone is GameObject g ? g : (clone as Component)?.gameObject;
            if (go != null) go.transform.position = position;
            return clone;
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloner.Clone(original, parent);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Player.ScheduleDestroy(obj, Time.time + t);
        }
        /// <summary>
        /// This does nothing here. Unity moves the object into the DontDestroyOnLoad scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type requiredComponent) { type = requiredComponent; } }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;
        /// <summary>
        /// Any string is accepted in this stub. Unity throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            all.Add(this);
            if (withTransform) AddComponentInternal(new Transform());
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        /// <summary>Host: the objects at the top of the hierarchy, in creation order.</summary>
        public static List<GameObject> FindRoots() { return all.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }

        internal void SetActiveSilently(bool value) { activeSelfValue = value; }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            if (value)
            {
                activeSelfValue = true;
                if (activeInHierarchy) Player.Activated(this);
            }
            else
            {
                var list = activeInHierarchy ? Player.ActiveBehaviours(this) : null;
                activeSelfValue = false;
                if (list != null) Player.Disable(list);
            }
        }

        internal T AddComponentInternal<T>(T c) where T : Component
        {
            c.gameObjectValue = this;
            if (c is RectTransform && components.Count > 0 && components[0] is Transform old && !(old is RectTransform))
            {
                old.CopyTo((Transform)(Component)c);
                components[0] = c;
                old.destroyed = true;
                return c;
            }
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && components.Count > 0 && components[0].GetType() == type) return components[0];
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            AddComponentInternal(c);
            if (activeInHierarchy) Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public override string name
        {
            get { return gameObjectValue != null ? gameObjectValue.name : base.name; }
            set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; }
        }
        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }
        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return gameObjectValue.TryGetComponent(out component); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var t in transform.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var t in transform.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
            }
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObjectValue != null && gameObject.activeInHierarchy && !destroyed) Player.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObjectValue != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Player.FindMessage(GetType(), methodName);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() { Player.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyTo(Transform t)
        {
            t.parentValue = parentValue; t.localPosition = localPosition; t.localScale = localScale; t.localRotation = localRotation;
            t.children.AddRange(children);
            foreach (var c in children) c.parentValue = t;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = t;
        }

        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// A root object always gives 0 here, and SetAsLastSibling and SetAsFirstSibling do nothing
        /// for it. Unity orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }
        public void SetAsLastSibling() { if (parentValue != null) { parentValue.children.Remove(this); parentValue.children.Add(this); } }
        public void SetAsFirstSibling() { if (parentValue != null) { parentValue.children.Remove(this); parentValue.children.Insert(0, this); } }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            var world = position;
            var wasList = gameObject.activeInHierarchy ? Player.ActiveBehaviours(gameObject) : null;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null) p.children.Add(this);
            // Only world position is kept when reparenting. Unity also keeps world rotation and
            // scale when worldPositionStays is true.
            if (worldPositionStays) position = world;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive && !nowActive) Player.Disable(wasList);
            else if (!wasActive && nowActive) Player.Activated(gameObject);
        }

        public Vector3 position
        {
            // No rotation is applied, only parent position plus parent lossyScale times
            // localPosition. For example, a parent at (10,0,0) with scale 2 and a local position
            // of (1,1,0) gives (12,2,0). Unity would also rotate the offset by the parent's
            // rotation.
            get { return parentValue == null ? localPosition : parentValue.position + parentValue.lossyScale.Mul(localPosition); }
            set
            {
                if (parentValue == null) localPosition = value;
                else { var s = parentValue.lossyScale; var d = value - parentValue.position; localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z); }
            }
        }
        public Vector3 lossyScale { get { return parentValue == null ? localScale : parentValue.lossyScale.Mul(localScale); } }
        /// <summary>
        /// World rotation is just localRotation here. Parents' rotations are not combined as they
        /// are in Unity.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public void Translate(Vector3 translation) { position = position + translation; }
        /// <summary>
        /// The relativeTo argument is ignored, and both overloads move in world space. In Unity,
        /// Translate without a Space argument moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }
        public void Rotate(Vector3 eulers, Space relativeTo) { eulerAngles = eulerAngles + eulers; }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        /// <summary>
        /// The point argument is ignored and the position never changes. Only axis times angle is
        /// added to the Euler angles, while Unity also moves the object around the point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle) { eulerAngles = eulerAngles + axis * angle; }
    }

    public class RectTransform : Transform
    {
        /// <summary>offsetMax - offsetMin: the offsets of a rect stretched over its parent, centred (pivot 0.5) as Unity places it.</summary>
        internal Vector2 stretch;
        public Vector2 offsetMin { get { return anchoredPosition - stretch * 0.5f; } set { var max = offsetMax; stretch = max - value; anchoredPosition = (value + max) * 0.5f; } }
        public Vector2 offsetMax { get { return anchoredPosition + stretch * 0.5f; } set { var min = offsetMin; stretch = value - min; anchoredPosition = (min + value) * 0.5f; } }
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x + stretch.x, sizeDelta.y + stretch.y); } }
    }
}
