/// <summary>
/// Creates commands of any Svelto ICommand type that has a parameterless constructor.
/// </summary>
internal interface CommandBuilder
{
    TCommand Build<TCommand>() where TCommand : Svelto.Command.ICommand, new();
}
