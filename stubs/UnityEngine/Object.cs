// Stand-in for Unity (UnityEngine): the object model. Plain: only what the game calls.
// Objects, GameObjects, components and transforms, with Unity's "destroyed equals null" rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool destroyed;
        string objectName;
        static int lastId;
        readonly int instanceId = ++lastId;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return b.destroyed;
            if (ReferenceEquals(b, null)) return a.destroyed;
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Scene.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Scene.Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)Scene.Clone(original, null);
            Scene.Place(clone, position, rotation);
            return clone;
        }

        public static void Destroy(Object obj) => Scene.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Scene.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Scene.DestroyNow(obj);
        /// <summary>
        /// Does nothing here; Unity keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Scene.AllComponents().FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        public static T[] FindObjectsOfType<T>() where T : Object => Scene.AllComponents().OfType<T>().ToArray();
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool isAsset;
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where Unity's new GameObject gets a
            // plain Transform.
            transform = new RectTransform();
            transform.owner = this;
            components.Add(transform);
            Scene.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !isAsset && (transform.parent == null ? Scene.roots.Contains(this) : transform.parent.gameObject.inScene);

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf_ = value;
            if (!inScene) return;
            if (!wasActive && activeInHierarchy) Scene.Activate(this);
            else if (wasActive && !activeInHierarchy) Scene.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Scene.FillBlankFields(c);
            if (inScene && activeInHierarchy) Scene.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(type.IsInstanceOfType);
            // For a type that Scene.IsEngineComponent accepts, a missing component is added and
            // returned, where Unity's GetComponent gives null.
            if (found == null && Scene.IsEngineComponent(type)) found = AddComponent(type);
            return found;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
    }

    public partial class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public partial class Behaviour : Component
    {
        bool enabled_ = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => enabled_;
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (awoken && owner.activeInHierarchy) Scene.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled_ && owner.activeInHierarchy;
    }

    public partial class Transform : Component, IEnumerable
    {
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parent_; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Vector3 position
        {
            // Adds only the parent's position, ignoring its rotation and scale, which Unity also
            // applies.
            get => parent_ == null ? localPosition : parent_.position + localPosition;
            set => localPosition = parent_ == null ? value : value - parent_.position;
        }
        /// <summary>
        /// The local rotation alone; Unity combines it with the parents' rotations.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        /// <summary>
        /// Adds Euler angles; Unity's Rotate instead composes the turn with the current rotation in
        /// local space, which can differ.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        /// <summary>
        /// worldPositionStays is ignored and local values are kept; Unity recomputes them to hold
        /// the world pose when it is true.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent_ == newParent) return;
            GameObject go = gameObject;
            bool wasActive = go.inScene && go.activeInHierarchy;
            if (parent_ != null) parent_.children.Remove(this); else Scene.roots.Remove(go);
            parent_ = newParent;
            if (newParent != null) newParent.children.Add(this); else if (!go.isAsset) Scene.roots.Add(go);
            bool nowActive = go.inScene && go.activeInHierarchy;
            if (!wasActive && nowActive) Scene.Activate(go);
            else if (wasActive && !nowActive) Scene.Deactivate(go);
        }

        /// <summary>Finds a child by path; a missing path gets blank children of those names, as the scene would hold them.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    // Unity's Find would return null here.
                    GameObject blank = new GameObject(part);
                    blank.transform.SetParent(current, false);
                    next = blank.transform;
                }
                current = next;
            }
            return current;
        }

        internal IEnumerable<Transform> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.SelfAndDescendants(includeInactive)) yield return d;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    }

    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition;
        /// <summary>
        /// Starts at (0, 0); Unity places it by the pivot, so a 100 by 100 rect with the default
        /// centre pivot starts at (-50, -50).
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }
}
