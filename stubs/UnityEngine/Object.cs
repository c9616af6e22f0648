// Stands in for Unity's object model (Object, GameObject, Component, MonoBehaviour, ScriptableObject,
// Transform): only the members that the game's scripts and its start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool destroyed;

        // Done at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            SceneManager.toDestroy.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, copies);
            copy.name = original.name + "(Clone)";
            // Fields that pointed into the original hierarchy point at the copy.
            foreach (Component part in copies.Values.OfType<Component>())
            {
                for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(part) is Object value && copies.TryGetValue(value, out Object moved))
                        {
                            field.SetValue(part, moved);
                        }
                    }
                }
            }
            copy.Enable();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.size = original.transform.size;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                // Components are copied field by field here, so a list or array field is shared
                // with the original. Unity copies serialised values instead.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            original.transform.children.ForEach(child => Copy(child.gameObject, copy.transform, copies));
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => SceneManager.Active<T>().FirstOrDefault();

        // A destroyed object counts as null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            SceneManager.roots.Add(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            // Deactivating sends no OnDisable here, unlike Unity, which sends OnDisable to each
            // behaviour that stops being active.
            activeSelf = value;
            if (!wasActive)
            {
                Enable();
            }
        }

        // OnEnable for each behaviour that has just become active, once a scene is built.
        internal void Enable()
        {
            if (!SceneManager.building && activeInHierarchy)
            {
                SceneManager.Active<MonoBehaviour>(transform).ForEach(behaviour => behaviour.Send("OnEnable"));
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent when a component is added, and no Awake is ever sent.
            // Unity calls Awake, and OnEnable too if the object is active, as soon as a behaviour
            // is added.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Itself first, then its active children.
        public T GetComponentInChildren<T>() => components.OfType<T>().Concat(SceneManager.Active<T>(transform)).FirstOrDefault();

        public static GameObject Find(string name) => SceneManager.Hierarchy().Find(gameObject => gameObject.activeInHierarchy && gameObject.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Unity's messages are found by name, private ones too.
        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        Vector3 place;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        // Unity keeps a UI object's size in RectTransform.sizeDelta; a raycast hits the rect it spans.
        public Vector3 size;

        // Screen units, with no local coordinates: children move along.
        public Vector3 position
        {
            get { return place; }
            set
            {
                Vector3 move = value + place * -1;
                place = value;
                children.ForEach(child => child.position += move);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Siblings.Remove(this);
                parentTransform = value;
                Siblings.Add(this);
            }
        }

        internal List<Transform> Siblings => parentTransform is null ? SceneManager.roots : parentTransform.children;
    }
}
