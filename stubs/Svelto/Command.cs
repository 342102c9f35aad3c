// Stand-in for Svelto's commands (Svelto.Command, Svelto.Command.Dispatcher).
namespace Svelto.Command
{
    public interface ICommand
    {
        void Execute();
    }

    public interface IInjectableCommand<T> : ICommand
    {
        ICommand Inject(T data);
    }
}

namespace Svelto.Command.Dispatcher
{
    public interface IInjectableCommand
    {
        ICommand Inject(object data);
    }
}
