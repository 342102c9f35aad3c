/// <summary>
/// Whether the machine stands on the ground, as the grounding engine last found it.
/// </summary>
public interface IMachineGroundedComponent
{
    bool grounded { get; set; }
}
