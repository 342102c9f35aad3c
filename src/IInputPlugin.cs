/// <summary>
/// A source of player input that the InputEngine is given.
/// </summary>
public interface IInputPlugin
{
}
