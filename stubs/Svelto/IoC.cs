// Stand-in for Svelto's IoC container (Svelto.IoC, Svelto.IoC.Extensions.Context): bindings,
// [Inject] on properties and fields, and the command factory the project calls CommandBuilder.
using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.Command;
using Svelto.Context;

namespace Svelto.IoC
{
    /// <summary>
    /// Marks a property (any setter access) or field the container fills when it injects the object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class InjectAttribute : Attribute
    {
    }

    public interface IContainer
    {
        IBinder<TContract> Bind<TContract>();
        void BindSelf<TContract>();
        TContract Build<TContract>();
        TObject Inject<TObject>(TObject instance);
    }

    public interface IBinder<TContract>
    {
        void AsSingle<TConcrete>() where TConcrete : TContract;
        void AsSingle<TConcrete>(TConcrete instance) where TConcrete : TContract;
    }

    /// <summary>
    /// Builds each command with new() and injects it through the container.
    /// </summary>
    public sealed class CommandFactory : CommandBuilder
    {
        [Inject]
        internal IContainer container { private get; set; }

        public TCommand Build<TCommand>() where TCommand : ICommand, new()
        {
            return container.Inject(new TCommand());
        }
    }
}

namespace Svelto.IoC.Extensions.Context
{
    /// <summary>
    /// The container of a context: one instance per binding, created through its constructor and
    /// injected on first use; an unbound concrete class is created and injected on each Build.
    /// After injecting an object it calls its EngineBase.OnDependenciesInjected and registers it with
    /// the notifier when it waits for the framework's initialization or destruction.
    /// </summary>
    public class ContextContainer : IContainer
    {
        sealed class Binding
        {
            public Type concrete;
            public object instance;
            public bool injected;
        }

        sealed class Binder<TContract> : IBinder<TContract>
        {
            readonly ContextContainer _container;

            public Binder(ContextContainer container)
            {
                _container = container;
            }

            public void AsSingle<TConcrete>() where TConcrete : TContract
            {
                _container._bindings[typeof(TContract)] = new Binding { concrete = typeof(TConcrete) };
            }

            public void AsSingle<TConcrete>(TConcrete instance) where TConcrete : TContract
            {
                _container._bindings[typeof(TContract)] = new Binding { concrete = typeof(TConcrete), instance = instance };
            }
        }

        readonly Dictionary<Type, Binding> _bindings = new Dictionary<Type, Binding>();
        readonly IContextNotifer _contextNotifier;

        public ContextContainer(IContextNotifer contextNotifier)
        {
            _contextNotifier = contextNotifier;
            Bind<IContainer>().AsSingle(this);
        }

        public IBinder<TContract> Bind<TContract>()
        {
            return new Binder<TContract>(this);
        }

        public void BindSelf<TContract>()
        {
            Bind<TContract>().AsSingle<TContract>();
        }

        public TContract Build<TContract>()
        {
            return (TContract)Build(typeof(TContract));
        }

        public TObject Inject<TObject>(TObject instance)
        {
            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly;
                foreach (PropertyInfo property in type.GetProperties(flags))
                    if (property.IsDefined(typeof(InjectAttribute), true))
                        property.SetValue(instance, Build(property.PropertyType));
                foreach (FieldInfo field in type.GetFields(flags))
                    if (field.IsDefined(typeof(InjectAttribute), true))
                        field.SetValue(instance, Build(field.FieldType));
            }
            if (instance is EngineBase)
                ((EngineBase)instance).OnDependenciesInjected();
            if (instance is IWaitForFrameworkInitialization)
                _contextNotifier.AddFrameworkInitializationListener((IWaitForFrameworkInitialization)instance);
            if (instance is IWaitForFrameworkDestruction)
                _contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction)instance);
            return instance;
        }

        object Build(Type contract)
        {
            Binding binding;
            if (_bindings.TryGetValue(contract, out binding))
            {
                if (binding.instance == null)
                    binding.instance = Create(binding.concrete);
                // Marked before injecting, so two singles that need each other get the same instances.
                if (binding.injected == false)
                {
                    binding.injected = true;
                    Inject(binding.instance);
                }
                return binding.instance;
            }
            return Inject(Create(contract));
        }

        static object Create(Type type)
        {
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException("Svelto.IoC: nothing is bound to " + type.FullName);
            return Activator.CreateInstance(type, true);
        }
    }
}
