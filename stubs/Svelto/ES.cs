// Stand-in for Svelto's entity-system node engines (Svelto.ES) and its dispatchers: nodes built from
// the components on a GameObject and handed to the engines that accept their type.
using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;

namespace Svelto.ES
{
    public interface INode
    {
    }

    public class NodeWithID : INode
    {
        public int ID { get; internal set; }
    }

    public interface IEngine
    {
    }

    public interface INodesEngine : IEngine
    {
        Type[] AcceptedNodes();
    }

    /// <summary>
    /// An engine gets Add and Remove for each node of the types its AcceptedNodes lists.
    /// </summary>
    public interface INodeEngine<in T> : INodesEngine where T : INode
    {
        void Add(T obj);
        void Remove(T obj);
    }

    public interface IQueryableNodeEngine : IEngine
    {
        void SetQueryEngine(IEngineNodeDB nodesDB);
    }

    public interface IEngineNodeDB
    {
        bool QueryNode<T>(int id, out T node) where T : INode;
        System.Collections.ObjectModel.ReadOnlyCollection<INode> QueryNodes<T>() where T : INode;
        ReadOnlyDictionary<int, INode> QueryIndexableNodes<T>() where T : INode;
    }

    /// <summary>
    /// An engine for a single node type.
    /// </summary>
    public abstract class SingleManagedNodeEngine<T> : INodeEngine<INode> where T : class, INode
    {
        public Type[] AcceptedNodes()
        {
            return new Type[] { typeof(T) };
        }

        void INodeEngine<INode>.Add(INode obj)
        {
            Add((T)obj);
        }

        void INodeEngine<INode>.Remove(INode obj)
        {
            Remove((T)obj);
        }

        protected abstract void Add(T node);
        protected abstract void Remove(T node);
    }

    /// <summary>
    /// Holds the engines and the nodes by type (and by ID). A new node reaches the engines on the
    /// next Tick; a removed node leaves them at once.
    /// </summary>
    public sealed class EnginesRoot : IEngineNodeDB, ITickable
    {
        readonly Dictionary<Type, List<INodeEngine<INode>>> _engines = new Dictionary<Type, List<INodeEngine<INode>>>();
        readonly Dictionary<Type, List<INode>> _nodes = new Dictionary<Type, List<INode>>();
        readonly Dictionary<Type, Dictionary<int, INode>> _nodesByID = new Dictionary<Type, Dictionary<int, INode>>();
        readonly List<INode> _toSubmit = new List<INode>();

        public void AddEngine(IEngine engine)
        {
            if (engine is IQueryableNodeEngine)
                ((IQueryableNodeEngine)engine).SetQueryEngine(this);
            var nodeEngine = engine as INodeEngine<INode>;
            if (nodeEngine == null)
                return;
            foreach (Type type in nodeEngine.AcceptedNodes())
                Get(_engines, type).Add(nodeEngine);
        }

        public void AddNode(INode node)
        {
            _toSubmit.Add(node);
        }

        public void RemoveNode(INode node)
        {
            if (_toSubmit.Remove(node) || !Get(_nodes, node.GetType()).Remove(node))
                return;
            if (node is NodeWithID)
                Get(_nodesByID, node.GetType()).Remove(((NodeWithID)node).ID);
            foreach (INodeEngine<INode> engine in Get(_engines, node.GetType()).ToArray())
                engine.Remove(node);
        }

        void ITickable.Tick(float deltaSec)
        {
            INode[] submitted = _toSubmit.ToArray();
            _toSubmit.Clear();
            foreach (INode node in submitted)
            {
                Get(_nodes, node.GetType()).Add(node);
                if (node is NodeWithID)
                    Get(_nodesByID, node.GetType())[((NodeWithID)node).ID] = node;
                foreach (INodeEngine<INode> engine in Get(_engines, node.GetType()).ToArray())
                    engine.Add(node);
            }
        }

        public bool QueryNode<T>(int id, out T node) where T : INode
        {
            INode found;
            bool exists = Get(_nodesByID, typeof(T)).TryGetValue(id, out found);
            node = exists ? (T)found : default(T);
            return exists;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<INode> QueryNodes<T>() where T : INode
        {
            return Get(_nodes, typeof(T)).AsReadOnly();
        }

        public ReadOnlyDictionary<int, INode> QueryIndexableNodes<T>() where T : INode
        {
            return new ReadOnlyDictionary<int, INode>(Get(_nodesByID, typeof(T)));
        }

        static TValue Get<TValue>(Dictionary<Type, TValue> byType, Type type) where TValue : new()
        {
            TValue value;
            if (byType.TryGetValue(type, out value) == false)
                byType[type] = value = new TValue();
            return value;
        }
    }

    internal interface INodeHolder
    {
        INode BuildNode(int id, EnginesRoot enginesRoot);
    }

    /// <summary>
    /// Builds its node from the components on its GameObject: each field of the node typed as an
    /// interface gets the component that implements it. The node leaves the engines when the holder
    /// is destroyed.
    /// </summary>
    public class UnityNodeHolder<T> : MonoBehaviour, INodeHolder where T : INode, new()
    {
        EnginesRoot _enginesRoot;
        T _node;

        INode INodeHolder.BuildNode(int id, EnginesRoot enginesRoot)
        {
            _node = new T();
            if (_node is NodeWithID)
                (_node as NodeWithID).ID = id;
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.FieldType.IsInterface)
                    field.SetValue(_node, FindComponent(field.FieldType));
            _enginesRoot = enginesRoot;
            return _node;
        }

        UnityEngine.Component FindComponent(Type type)
        {
            foreach (UnityEngine.Component component in GetComponents<UnityEngine.Component>())
                if (type.IsInstanceOfType(component))
                    return component;
            throw new InvalidOperationException("Svelto.ES: " + name + " has no component implementing "
                + type.Name + " for " + typeof(T).Name);
        }

        void OnDestroy()
        {
            if (_enginesRoot != null)
                _enginesRoot.RemoveNode(_node);
        }
    }

    public sealed class UnityEnginesRoot
    {
        readonly EnginesRoot _enginesRoot;

        public UnityEnginesRoot(EnginesRoot enginesRoot)
        {
            _enginesRoot = enginesRoot;
        }

        public void AddEngine(IEngine engine)
        {
            _enginesRoot.AddEngine(engine);
        }

        /// <summary>
        /// Builds the node of every holder on the object and its children under that ID.
        /// </summary>
        public void BuildEntity(int id, GameObject entity)
        {
            foreach (INodeHolder holder in entity.GetComponentsInChildren<INodeHolder>(true))
                _enginesRoot.AddNode(holder.BuildNode(id, _enginesRoot));
        }
    }
}

/// <summary>
/// Tells its observers each value dispatched, with the sender it was made for.
/// </summary>
public class Dispatcher<S, T>
{
    readonly S _sender;

    public event Action<S, T> observers;

    public Dispatcher(S sender)
    {
        _sender = sender;
    }

    public void Dispatch(ref T value)
    {
        if (observers != null)
            observers(_sender, value);
    }
}

/// <summary>
/// Dispatches when its value is set to a different one.
/// </summary>
public class DispatcherOnChange<S, T> : Dispatcher<S, T>
{
    T _value;

    public DispatcherOnChange(S sender) : base(sender)
    {
    }

    public T value
    {
        get { return _value; }
        set
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
                return;
            _value = value;
            Dispatch(ref _value);
        }
    }
}
