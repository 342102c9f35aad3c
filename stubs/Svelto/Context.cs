// Stand-in for Svelto's context (Svelto.Context, Svelto.Context.Legacy): the MonoBehaviour that
// holds a composition root, the framework notifier and the factory that builds scene objects.
using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Factories;
using UnityEngine;

namespace Svelto.Context
{
    public interface ICompositionRoot
    {
        void OnContextCreated(UnityContext contextHolder);
        void OnContextInitialized();
        void OnContextDestroyed();
    }

    public interface IUnityContextHierarchyChangedListener
    {
        void OnMonobehaviourAdded(MonoBehaviour component);
        void OnMonobehaviourRemoved(MonoBehaviour component);
    }

    public interface IWaitForFrameworkInitialization
    {
        void OnFrameworkInitialized();
    }

    public interface IWaitForFrameworkDestruction
    {
        void OnFrameworkDestroyed();
    }

    public interface IContextNotifer
    {
        void AddFrameworkInitializationListener(IWaitForFrameworkInitialization listener);
        void AddFrameworkDestructionListener(IWaitForFrameworkDestruction listener);
        void NotifyFrameworkInitialized();
        void NotifyFrameworkDeinitialized();
    }

    /// <summary>
    /// Calls each listener once per notification, in the order they were added; a listener added
    /// twice is kept once.
    /// </summary>
    public class ContextNotifier : IContextNotifer
    {
        readonly List<IWaitForFrameworkInitialization> _toInitialize = new List<IWaitForFrameworkInitialization>();
        readonly List<IWaitForFrameworkDestruction> _toDestroy = new List<IWaitForFrameworkDestruction>();

        public void AddFrameworkInitializationListener(IWaitForFrameworkInitialization listener)
        {
            if (_toInitialize.Contains(listener) == false)
                _toInitialize.Add(listener);
        }

        public void AddFrameworkDestructionListener(IWaitForFrameworkDestruction listener)
        {
            if (_toDestroy.Contains(listener) == false)
                _toDestroy.Add(listener);
        }

        public void NotifyFrameworkInitialized()
        {
            foreach (IWaitForFrameworkInitialization listener in _toInitialize.ToArray())
                listener.OnFrameworkInitialized();
        }

        public void NotifyFrameworkDeinitialized()
        {
            foreach (IWaitForFrameworkDestruction listener in _toDestroy.ToArray())
                listener.OnFrameworkDestroyed();
        }
    }

    public abstract class UnityContext : MonoBehaviour
    {
    }

    /// <summary>
    /// Creates the composition root in Awake and hands it this context; the root is initialized on
    /// Start and told when the context is destroyed.
    /// </summary>
    public class UnityContext<T> : UnityContext where T : class, ICompositionRoot, new()
    {
        T _applicationRoot;

        void Awake()
        {
            _applicationRoot = new T();
            _applicationRoot.OnContextCreated(this);
        }

        void Start()
        {
            _applicationRoot.OnContextInitialized();
        }

        void OnDestroy()
        {
            _applicationRoot.OnContextDestroyed();
        }
    }

    /// <summary>
    /// Builds a copy of the prefab (a prefab is an object registered under its name through
    /// Resources; an unknown name gives a new empty object of that name), hands each of its
    /// MonoBehaviours to the listener and, when it is destroyed, hands them back for removal.
    /// </summary>
    public class GameObjectFactory : IGameObjectFactory
    {
        readonly IUnityContextHierarchyChangedListener _root;

        public GameObjectFactory(IUnityContextHierarchyChangedListener root)
        {
            _root = root;
        }

        public GameObject Build(string prefabName)
        {
            var prefab = Resources.Load(prefabName) as GameObject;
            if (prefab == null)
                return Register(new GameObject(prefabName));
            return Build(prefab);
        }

        public GameObject Build(GameObject prefab)
        {
            var copies = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            GameObject copy = Copy(prefab, null, copies);
            copy.name = prefab.name + "(Clone)";
            foreach (var pair in copies)
                if (pair.Key is UnityEngine.Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, copies);
            copy.SetActive(true);
            return Register(copy);
        }

        GameObject Register(GameObject built)
        {
            MonoBehaviour[] behaviours = built.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour behaviour in behaviours)
                _root.OnMonobehaviourAdded(behaviour);
            RemovalNotifier notifier = built.AddComponent<RemovalNotifier>();
            notifier.root = _root;
            notifier.behaviours = behaviours;
            return built;
        }

        /// <summary>
        /// Copies the hierarchy inactive, so no script wakes before its fields are copied.
        /// </summary>
        static GameObject Copy(GameObject original, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(false);
            copy.layer = original.layer;
            copy.tag = original.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (UnityEngine.Component component in original.GetComponents<UnityEngine.Component>())
                if (!(component is Transform))
                    copies[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in original.transform.Children())
                Copy(child.gameObject, copy.transform, copies).SetActive(child.gameObject.activeSelf);
            return copy;
        }

        /// <summary>
        /// Copies the script's own fields; references to parts of the prefab point at their copies.
        /// </summary>
        static void CopyFields(UnityEngine.Object original, UnityEngine.Object copy, Dictionary<UnityEngine.Object, UnityEngine.Object> copies)
        {
            for (Type type = original.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour)
                 && type != typeof(UnityEngine.Component); type = type.BaseType)
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(original);
                    UnityEngine.Object copied;
                    if (value is UnityEngine.Object && copies.TryGetValue((UnityEngine.Object)value, out copied))
                        value = copied;
                    field.SetValue(copy, value);
                }
            if (original is Behaviour)
                ((Behaviour)copy).enabled = ((Behaviour)original).enabled;
        }

        sealed class RemovalNotifier : MonoBehaviour
        {
            internal IUnityContextHierarchyChangedListener root;
            internal MonoBehaviour[] behaviours;

            void OnDestroy()
            {
                foreach (MonoBehaviour behaviour in behaviours)
                    root.OnMonobehaviourRemoved(behaviour);
            }
        }
    }
}

namespace Svelto.Context.Legacy
{
    public interface IEntitySystemContext
    {
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }
}
