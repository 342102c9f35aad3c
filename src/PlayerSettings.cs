/// <summary>
/// Player settings of the match, one instance in the container.
/// </summary>
public class PlayerSettings : IPlayerSettings
{
}
