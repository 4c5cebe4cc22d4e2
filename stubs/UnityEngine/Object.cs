// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): a plain stand-in, not the engine. Host.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A copy of the object and its components: each component a new instance, serialized fields
        /// copied, and references into the original pointed at the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.layer = original.layer;
            clone.SetActive(original.activeSelf);
            clone.components.Clear();
            Dictionary<object, object> map = new Dictionary<object, object> { { original, clone } };
            // Only the root's own components are copied, and children are neither cloned nor
            // attached, unlike Unity, which clones the whole hierarchy.
            foreach (Component c in original.components) {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                Fill(copy);
                clone.components.Add(copy);
                map[c] = copy;
            }
            clone.transform = (Transform)map[original.transform];
            foreach (Component c in original.components) {
                foreach (FieldInfo f in SerializedFields(c.GetType())) {
                    object value = f.GetValue(c);
                    f.SetValue(map[c], value != null && map.ContainsKey(value) ? map[value] : value);
                }
            }
            return clone;
        }

        public static void Destroy(Object obj)
        {
            Host.destroying.Add(obj);
        }

        /// <summary>
        /// A component passed here throws InvalidCastException, unlike Unity, which accepts a
        /// component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Host.world.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .FirstOrDefault(type.IsInstanceOfType);
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false)) {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// What Unity's serializer leaves in a new component: strings "", arrays empty,
        /// [Serializable] classes made.
        /// </summary>
        internal static void Fill(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType())) {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t)) {
                    continue;
                }
                if (t == typeof(string)) {
                    f.SetValue(c, "");
                } else if (t.IsArray) {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                } else if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null) {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public int layer;
        public Transform transform;
        public Scene scene;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            scene = Host.scene;
            transform = AddComponent<Transform>();
            Host.world.Add(this);
        }

        public bool activeSelf {
            get { return active; }
        }

        internal bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag is set here, and no OnEnable or OnDisable is sent from this method,
            // unlike Unity, which sends them at once.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            Fill(c);
            if (c is Transform t && transform != null) {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Host.world.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal override void Kill()
        {
            base.Kill();
            Host.world.Remove(this);
            foreach (Component c in components) {
                c.Kill();
            }
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.Kill();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// By type name, base types included: "Renderer" finds a SpriteRenderer.
        /// </summary>
        public Component GetComponent(string type)
        {
            return gameObject.components.FirstOrDefault(c => {
                for (Type t = c.GetType(); t != null; t = t.BaseType) {
                    if (t.Name == type) {
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity, whose GetComponentInChildren by default
        /// finds components only on active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) {
                return found;
            }
            foreach (Transform child in transform.children) {
                found = child.GetComponentInChildren<T>();
                if (found != null) {
                    return found;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// A behaviour that has started gets OnDestroy once, as it goes.
        /// </summary>
        internal override void Kill()
        {
            if (started && !destroyed) {
                Host.Send(this, "OnDestroy");
            }
            base.Kill();
        }

        public void StartCoroutine(string methodName)
        {
            Host.Routine routine = new Host.Routine(this, methodName, (System.Collections.IEnumerator)Host.Send(this, methodName));
            Host.routines.Add(routine);
            if (!routine.steps.MoveNext()) {
                Host.routines.Remove(routine);
            }
        }

        public void StopCoroutine(string methodName)
        {
            Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
