/*
 * Declares a dispatcher that registers and unregisters commands for each message, and publishes
 * messages with or without arguments.
 */
using Svelto.Command;

internal interface ICommandDispatcher
{
    void RegisterCommand<T>(T message, ICommand command);
    void UnregisterCommand<T>(T message, ICommand command);
    void Publish<T>(T message);
    void Publish<T>(T message, object[] args);
}
