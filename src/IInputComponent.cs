/// <summary>
/// Marks a component as a receiver of player input.
/// </summary>
internal interface IInputComponent
{
}
