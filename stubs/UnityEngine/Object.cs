/*
 * Stand-in for the Unity engine, not Unity's own code: the object model. Object (with the engine's
 * null test that also holds for destroyed objects), GameObject, Component, Behaviour and
 * MonoBehaviour. Instantiate copies a GameObject with its children, its components and their
 * serialized fields (public or [SerializeField], not [NonSerialized]), pointing references inside
 * the copied hierarchy at the copies, as the engine does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? b && ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the name alone, where Unity's Object.ToString adds the type in parentheses.
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Copy();
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Any Object other than a GameObject, a component included, is copied here as a shallow
        /// memberwise clone that stays pointed at the original's GameObject. Unity instead copies
        /// the component's whole GameObject and returns the matching component.
        /// </summary>
        internal virtual Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;

        public GameObject(string name = "New Game Object", params Type[] components) : this(name, false, components)
        {
        }

        /// <summary>
        /// An asset (a loaded prefab) is kept out of the scene: its components get no messages.
        /// </summary>
        internal GameObject(string name, bool asset, params Type[] types)
        {
            this.name = name;
            isAsset = asset;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (!asset)
            {
                Engine.scene.Add(this);
            }
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !isAsset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.ActivationChanged(this, !wasActive);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are searched too, where Unity's overload without includeInactive
            // skips inactive GameObjects.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            Attach(component);
            if (activeInHierarchy)
            {
                Engine.Awaken(component);
            }
            return component;
        }

        /// <summary>
        /// Calls the named method on every component that has one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Send(component, methodName);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal override Object Copy()
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            // The copy and its children keep their original names, where Unity gives the copied
            // root a name ending in "(Clone)".
            GameObject copy = CopyTree(null, copies);
            copy.transform.localPosition = transform.position;
            copy.transform.localScale = transform.lossyScale;

            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopySerializedFields(pair.Key, pair.Value, copies);
            }

            foreach (GameObject gameObjectCopy in copies.Values.OfType<GameObject>())
            {
                gameObjectCopy.isAsset = false;
                Engine.scene.Add(gameObjectCopy);
            }

            if (copy.activeInHierarchy)
            {
                Engine.ActivationChanged(copy, true);
            }
            return copy;
        }

        private GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name, true, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = active;
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;

            foreach (Component component in components.Skip(1))
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(componentCopy);
                copies[component] = componentCopy;
            }

            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(copy.transform, copies);
            }
            return copy;
        }

        private static void CopySerializedFields(Object original, Object copy, Dictionary<Object, Object> copies)
        {
            if (original is Behaviour behaviour)
            {
                ((Behaviour)copy).isEnabled = behaviour.isEnabled;
            }

            for (Type type = original.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                    {
                        field.SetValue(copy, Remap(field.GetValue(original), copies));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out Object copy))
            {
                return copy;
            }

            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < arrayCopy.Length; i++)
                {
                    arrayCopy.SetValue(Remap(arrayCopy.GetValue(i), copies), i);
                }
                return arrayCopy;
            }
            // Other values, including lists and arrays of non-Object elements, are shared with the
            // original. Unity's serialization gives the copy its own collections.
            return value;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value != isEnabled)
                {
                    isEnabled = value;
                    if (awoken && gameObject.activeInHierarchy)
                    {
                        Engine.Send(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
