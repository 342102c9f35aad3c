// Stand-in for Svelto's factories (Svelto.Factories): what builds game objects and
// MonoBehaviours so that the context sees each new script.
using System;
using Svelto.Context;
using UnityEngine;

namespace Svelto.Factories
{
    public interface IGameObjectFactory
    {
        GameObject Build(string prefabName);
        GameObject Build(GameObject prefab);
    }

    public interface IMonoBehaviourFactory
    {
        T Build<T>(Func<T> constructor) where T : MonoBehaviour;
    }

    /// <summary>
    /// Runs the constructor (which adds the script to its object) and hands the new script to the
    /// context's listener.
    /// </summary>
    public class MonoBehaviourFactory : IMonoBehaviourFactory
    {
        readonly IUnityContextHierarchyChangedListener _root;

        public MonoBehaviourFactory(IUnityContextHierarchyChangedListener root)
        {
            _root = root;
        }

        public T Build<T>(Func<T> constructor) where T : MonoBehaviour
        {
            T behaviour = constructor();
            _root.OnMonobehaviourAdded(behaviour);
            return behaviour;
        }
    }
}
