// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): objects with parents, children and components, driven by the stand-in PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _nextInstanceId = 1;

        readonly int _instanceId = _nextInstanceId++;
        string _name = string.Empty;

        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        /// <summary>
        /// Like the engine, the object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                PlayerLoop.QueueDestroy(obj);
        }

        /// <summary>
        /// This does nothing here. In Unity it keeps the target's root object from being destroyed
        /// when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static bool operator ==(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null) || lhs.destroyed;
            bool rhsNull = ReferenceEquals(rhs, null) || rhs.destroyed;
            if (lhsNull || rhsNull)
                return lhsNull && rhsNull;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator !=(Object lhs, Object rhs)
        {
            return !(lhs == rhs);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            PlayerLoop.Register(this);
        }

        public Transform transform { get; private set; }
        public int layer { get; set; }
        /// <summary>
        /// In this stub the tag starts as null and any string is accepted. Unity gives a new
        /// GameObject the tag "Untagged" and throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf)
                    return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy)
                transform.HierarchyActivationChanged(activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            components.Add(component);
            if (activeInHierarchy)
                component.Activated();
            return component;
        }

        public T GetComponent<T>()
        {
            return transform.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return transform.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (activeInHierarchy)
                transform.HierarchyActivationChanged(false);
            foreach (Transform child in transform.Children())
                child.gameObject.DestroyNow();
            foreach (Component component in components.ToArray())
                component.DestroyNow();
            transform.parent = null;
            base.DestroyNow();
            PlayerLoop.Unregister(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in gameObject.components)
                if (component is T && component.destroyed == false)
                    return (T)(object)component;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in gameObject.components)
                if (component is T && component.destroyed == false)
                    found.Add((T)(object)component);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            transform.Collect(found, includeInactive);
            return found.ToArray();
        }

        internal virtual void Activated()
        {
        }

        internal virtual void Deactivated()
        {
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (gameObject.activeInHierarchy)
                Deactivated();
            // OnDestroy is sent here even to a component whose object was never active. Unity
            // calls it only on objects that have been active.
            PlayerLoop.SendMessage(this, "OnDestroy");
            base.DestroyNow();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                {
                    if (value)
                        PlayerLoop.SendMessage(this, "OnEnable");
                    else
                        PlayerLoop.SendMessage(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }

        internal bool awoken;
        internal bool started;

        internal override void Activated()
        {
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.SendMessage(this, "Awake");
            }
            if (_enabled)
                PlayerLoop.SendMessage(this, "OnEnable");
        }

        internal override void Deactivated()
        {
            if (_enabled && awoken)
                PlayerLoop.SendMessage(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This stub starts the coroutine even when the object is inactive. Unity refuses, logs
            // an error and returns null.
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Starts the method of this script with that name; a name that matches no method logs an
        /// error, as the engine does.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var coroutine = StartCoroutine((IEnumerator)method.Invoke(this, null));
            coroutine.methodName = methodName;
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutine.methodName == methodName)
                    coroutine.Stop();
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
                coroutine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                coroutine.Stop();
        }

        internal override void Deactivated()
        {
            base.Deactivated();
            StopAllCoroutines();
        }
    }
}
