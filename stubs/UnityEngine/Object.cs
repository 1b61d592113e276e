// Stand-in for the Unity engine: objects, components and behaviours, plainly, with no hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene; a destroyed object compares equal to null.
    /// </summary>
    public class Object {

        public string name;
        internal bool destroyed;
        internal static List<Object> doomed = new List<Object>();

        internal virtual bool Gone { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.Gone;
            return aGone ? (object)b == null || b.Gone : (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies the object of original (tag, components, field values) into the scene, awakes
        /// the copy at once and returns the copy of what was passed.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = Owner(original);
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                Component clone = component.Clone(copy);
                if (component == source.transform) { copy.transform = (Transform)clone; }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Application.Print($"spawn {copy.name} {position.x:F2} {position.y:F2}");
            if (copy.active)
            {
                foreach (MonoBehaviour behaviour in copy.components.OfType<MonoBehaviour>().ToArray()) { behaviour.Wake(); }
            }
            return original is GameObject ? (T)(object)copy : (T)(object)copy.components[source.components.IndexOf((Component)(object)original)];
        }

        /// <summary>
        /// There is no hierarchy: the copy stays where the original stands, under no parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = Owner(original);
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            doomed.Add(obj);
        }

        /// <summary>
        /// The active objects of the scene, or the components on them, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Active().SelectMany(found => new Object[] { found }.Concat(found.components)).OfType<T>().ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Owner(target).keep = true;
        }

        static GameObject Owner(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        internal static void DestroyDoomed()
        {
            foreach (Object obj in doomed.ToArray())
            {
                if (obj == null) { continue; }
                obj.destroyed = true;
                if (obj is GameObject)
                {
                    GameObject.all.Remove((GameObject)obj);
                    Application.Print("destroy " + obj.name);
                }
                else { ((Component)obj).gameObject.components.Remove((Component)obj); }
            }
            doomed.Clear();
        }
    }

    /// <summary>
    /// A named, tagged holder of components; made by the host, in the scene unless it is a prefab.
    /// </summary>
    public sealed class GameObject : Object {

        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) { all.Add(this); }
        }

        public bool activeInHierarchy { get { return active; } }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method, if it has one, on each behaviour of an active object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!active) { return; }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) { Application.Send(behaviour, methodName, value); }
        }

        internal static IEnumerable<GameObject> Active() { return all.ToArray().Where(found => found.active); }

        public static GameObject Find(string name) { return Active().FirstOrDefault(found => found.name == name); }

        public static GameObject FindGameObjectWithTag(string tag) { return Active().FirstOrDefault(found => found.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Active().Where(found => found.tag == tag).ToArray(); }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object {

        public GameObject gameObject;

        internal override bool Gone { get { return destroyed || gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component Clone(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            owner.components.Add(clone);
            return clone;
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component {
        public bool enabled = true;
    }

    /// <summary>
    /// A script: its Awake, Start, FixedUpdate, Update and trigger methods are called by name.
    /// </summary>
    public class MonoBehaviour : Behaviour {

        internal bool awoken;
        internal bool started;

        internal void Wake()
        {
            if (awoken) { return; }
            awoken = true;
            Application.Send(this, "Awake");
        }

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone(owner);
            clone.awoken = clone.started = false;
            return clone;
        }

        /// <summary>
        /// Runs the named method as a coroutine up to its first yield, now.
        /// </summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            System.Reflection.MethodInfo method = GetType().GetMethod(methodName, Application.Methods);
            Application.StartRoutine(this, methodName, (System.Collections.IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
        }

        public void StopCoroutine(string methodName)
        {
            Application.routines.RemoveAll(routine => routine.owner == this && routine.name == methodName);
        }
    }

    /// <summary>
    /// Position, rotation and scale of a GameObject.
    /// </summary>
    public class Transform : Component {

        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }
    }

    /// <summary>
    /// A UI object's transform.
    /// </summary>
    public class RectTransform : Transform {
    }
}
