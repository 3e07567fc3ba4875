// Stand-in for Unity (UnityEngine): the scene's bookkeeping that the engine does out of sight:
// lifecycle calls, the blank scene (what a missing scene or prefab would have held), cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> AllObjects() =>
            roots.ToList().SelectMany(r => r.transform.SelfAndDescendants(true)).Select(t => t.gameObject);
        public static IEnumerable<Component> AllComponents() => AllObjects().SelectMany(g => g.components.ToList());

        /// <summary>A prefab: a GameObject outside the scene, whose components get no lifecycle calls until it is instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isAsset = true;
            roots.Remove(prefab);
            return prefab;
        }

        internal static bool IsEngineComponent(Type type) =>
            type.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
            && !type.ContainsGenericParameters && (!typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(type));

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Members | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            return methods[(type, name)] = found;
        }
        internal static bool Has(object target, string name) => Method(target.GetType(), name) != null;

        /// <summary>Calls a message method by name, as Unity does; an exception is logged and the frame goes on.</summary>
        public static object Call(object target, string name)
        {
            MethodInfo method = Method(target.GetType(), name);
            if (method == null) return null;
            try
            {
                object result = method.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb) return mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants(false).ToList())
                foreach (Component c in t.gameObject.components.ToList())
                    if (!c.destroyed && t.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants(true).ToList())
            {
                if (!ActiveBelow(t, go)) continue;
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (b.awoken && b.enabled) Call(b, "OnDisable");
                    if (b is MonoBehaviour mb) Frame.StopRoutines(mb, null);
                }
            }
        }

        static bool ActiveBelow(Transform t, GameObject top)
        {
            for (Transform x = t; x != top.transform; x = x.parent)
                if (!x.gameObject.activeSelf) return false;
            return true;
        }

        // ---- blank scene ----

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>Gives each empty serialized field what Unity's serializer and a blank scene would leave there.</summary>
        internal static void FillBlankFields(Component c)
        {
            if (!(c is MonoBehaviour) || IsEngineComponent(c.GetType())) return;
            FillBlank(c, c.gameObject, 0);
        }

        static void FillBlank(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object value = f.GetValue(target);
                if (value != null) continue;
                object blank = Blank(f.FieldType, f.Name, owner, depth);
                if (blank != null) f.SetValue(target, blank);
            }
        }

        static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            // Unlike Unity's serializer, which leaves an unassigned GameObject or component
            // reference null, this stub makes a new child GameObject under the owner, named after
            // the field, and stores either that child or what its GetComponent returns for the
            // field's type.
            if (type == typeof(GameObject) || IsEngineComponent(type))
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                return type == typeof(GameObject) ? (object)child : child.GetComponent(type);
            }
            // Other engine asset types left null get a fresh instance here, whereas Unity would
            // leave the reference null; abstract types, components and asset types defined outside
            // the engine assembly stay null.
            if (typeof(Object).IsAssignableFrom(type))
                return type.Assembly == typeof(Object).Assembly && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type)
                    ? Activator.CreateInstance(type, true) : null;
            if (depth < 7 && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                object plain = Activator.CreateInstance(type);
                FillBlank(plain, owner, depth + 1);
                return plain;
            }
            return null;
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return CloneGameObject(go, parent);
            if (original is Component c)
            {
                GameObject copy = CloneGameObject(c.gameObject, parent);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            // Any other asset gets a shallow copy: arrays, lists and other reference fields are
            // shared with the original, whereas Unity's Instantiate copies the serialized data
            // itself.
            Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(asset, f.GetValue(original));
            asset.name = original.name + "(Clone)";
            return asset;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly)) if (!f.IsStatic && !f.IsInitOnly) yield return f;
        }

        static GameObject CloneGameObject(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Build(original, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            roots.Remove(root);
            root.isAsset = false;
            if (parent != null) root.transform.SetParent(parent, false);
            else
            {
                roots.Add(root);
                if (root.activeInHierarchy) Activate(root);
            }
            return root;
        }

        static GameObject Build(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.isAsset = true;
            roots.Remove(copy);
            copy.activeSelf_ = original.activeSelf;
            copy.tag = original.tag;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            // Of a RectTransform only sizeDelta and anchoredPosition are copied; Unity's
            // Instantiate also copies anchors, pivot and its other layout values, which this stub
            // does not carry over.
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.anchoredPosition = rf.anchoredPosition;
            }
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.owner = copy;
                if (c is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = Build(child.gameObject, map);
                childCopy.isAsset = false;
                childCopy.transform.SetParent(to, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engine = from is Component c && IsEngineComponent(c.GetType());
            IEnumerable<FieldInfo> fields = engine ? AllFields(from.GetType()).Where(f => f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Behaviour))
                                                   : SerializedFields(from.GetType());
            foreach (FieldInfo f in fields)
            {
                // UnityEvent fields keep whatever the clone's constructor gave them, unlike
                // Unity's Instantiate, which copies their persistent listeners to the clone.
                if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object plain = Activator.CreateInstance(type);
                CopyFields(value, plain, map);
                return plain;
            }
            return value;
        }

        internal static void Place(Object clone, Vector3 position, Quaternion rotation)
        {
            Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            Frame.destroys.Add((obj, Frame.Now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.inScene && go.activeInHierarchy) Deactivate(go);
                foreach (Transform t in go.transform.SelfAndDescendants(true).ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList()) Finish(c);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
            if (c is MonoBehaviour mb)
            {
                Frame.StopRoutines(mb, null);
                Frame.CancelInvoke(mb, null);
            }
            c.destroyed = true;
        }
    }
}
