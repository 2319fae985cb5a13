// Stand-in for the Unity engine: objects, game objects, components and Instantiate.
// Only the members that the plug-in and the game stand-in call; plain real work, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public partial class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objName = "";
        [NonSerialized] private static int nextId;
        [NonSerialized] private int id = ++nextId;

        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // A destroyed object compares equal to null, as in the engine.
        private static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t)
        {
            if (!Alive(o)) return;
            StandIn.Defer(o, Time.time + t);
        }
        public static void DestroyImmediate(Object o)
        {
            if (!Alive(o)) return;
            o.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.ownScene = SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandIn.Found<T>(false).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, false, null);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false, null);
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Clone(original, parent, worldPositionStays, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, false, (position, rotation));
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, false, (position, rotation));
        }

        // Copies the hierarchy as the engine does: serialized fields are copied, references
        // into the copied hierarchy point at the copy, private unserialized state starts fresh.
        private static T Clone<T>(T original, Transform parent, bool worldStays, (Vector3, Quaternion)? at) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.objName = original.name + "(Clone)";
                copy.id = ++nextId;
                copy.destroyed = false;
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            StandIn.suppressAwake++;
            GameObject root;
            try
            {
                root = CopyTree(src, map);
                foreach (var kv in map)
                    if (kv.Key is Component) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
                root.name = src.name + "(Clone)";
                Transform rt = root.transform;
                if (parent != null)
                {
                    if (worldStays)
                    {
                        Vector3 p = src.transform.position; Quaternion r = src.transform.rotation;
                        rt.SetParent(parent, false);
                        rt.position = p; rt.rotation = r;
                    }
                    else rt.SetParent(parent, false);
                }
                if (at.HasValue) { rt.position = at.Value.Item1; rt.rotation = at.Value.Item2; }
                if (parent == null) root.ownScene = SceneManager.ActiveSceneForNew();
            }
            finally { StandIn.suppressAwake--; }
            StandIn.AwakeTree(root);
            if (original is GameObject) return (T)(Object)root;
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.ownScene = default(Scene);
            go.activeSelfField = src.activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (!IsEngine(t) && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
                return c;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(t);
                foreach (object e in l) c.Add(CopyValue(e, map));
                return c;
            }
            if (t.IsValueType && !t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType)) return v;
            // the boxed value is already a copy; a class gets a fresh instance
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, copy, t, map);
            return copy;
        }

        // What the engine serializes of a game script's field.
        private static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngine(t) || t.IsSerializable && !t.IsGenericType;
        }
    }

    public partial class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] internal Scene ownScene;
        [NonSerialized] private Transform tr;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            ownScene = SceneManager.ActiveSceneForNew();
            tr = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(tr);
            StandIn.Register(this);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return transform.root.gameObject.ownScene; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (value) StandIn.AwakeTree(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return tr;
            Component c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            StandIn.AwakeOne(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform ch in g.transform.children.ToList()) Collect(ch.gameObject, inactive, list);
        }

        public static GameObject Find(string name)
        {
            return StandIn.AllObjects().FirstOrDefault(g => g.scene.IsValid() && g.activeInHierarchy && g.name == name);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = Mesh.Primitive(type);
            go.AddComponent<MeshRenderer>().sharedMaterial = Material.Default;
            // Every shape except the sphere gets a BoxCollider in this stub, unlike Unity, which
            // gives the capsule and cylinder a CapsuleCollider and the plane and quad a
            // MeshCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform ch in transform.children.ToList()) ch.gameObject.DestroyNow();
            foreach (Component c in components.ToList()) c.destroyed = true;
            transform.SetParentRaw(null);
            base.DestroyNow();
            StandIn.Unregister(this);
        }
    }

    public partial class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            // Destroying a Transform here destroys its whole game object, unlike Unity, which
            // refuses to destroy a Transform component, logs an error and leaves the object in
            // place.
            if (this is Transform) { go.DestroyNow(); return; }
            base.DestroyNow();
            go.components.Remove(this);
        }
    }

    public partial class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine); }
    }

    /// <summary>
    /// These methods only write the message with a text prefix to standard output, unlike Unity,
    /// which sends them to its own log and console.
    /// </summary>
    public static class Debug
    {
        public static void LogWarning(object m) { Console.WriteLine("Warning: " + m); }
        public static void LogError(object m) { Console.WriteLine("Error: " + m); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }
}
