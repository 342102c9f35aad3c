// Stand-in for Svelto's legacy entity system (Svelto.ES.Legacy): engines get every component added
// to the root and keep those they handle.
using System.Collections.Generic;

namespace Svelto.ES.Legacy
{
    public interface IComponent
    {
    }

    public interface IEngine
    {
        void Add(IComponent component);
        void Remove(IComponent component);
    }

    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
        void AddComponent(IComponent component);
        void RemoveComponent(IComponent component);
    }

    /// <summary>
    /// Hands each component to every engine, whichever was added first; each engine picks the
    /// component interfaces it handles. A removed component is taken back from every engine.
    /// </summary>
    public sealed class EnginesRoot : IEnginesRoot
    {
        readonly List<IEngine> _engines = new List<IEngine>();
        readonly List<IComponent> _components = new List<IComponent>();

        public void AddEngine(IEngine engine)
        {
            _engines.Add(engine);
            foreach (IComponent component in _components.ToArray())
                engine.Add(component);
        }

        public void AddComponent(IComponent component)
        {
            _components.Add(component);
            foreach (IEngine engine in _engines.ToArray())
                engine.Add(component);
        }

        public void RemoveComponent(IComponent component)
        {
            if (_components.Remove(component) == false)
                return;
            foreach (IEngine engine in _engines.ToArray())
                engine.Remove(component);
        }
    }
}

/// <summary>
/// The legacy name of Svelto.Tasks.TaskRunner. It stands in the global namespace, so the scripts
/// that use it with Svelto.ES.Legacy alone and those that also import Svelto.Tasks both find it.
/// </summary>
public static class TaskRunner
{
    public static Svelto.Tasks.TaskRunner Instance
    {
        get { return Svelto.Tasks.TaskRunner.Instance; }
    }
}
