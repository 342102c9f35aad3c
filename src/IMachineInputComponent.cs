/// <summary>
/// A machine's control and fire state, with dispatchers for fire and zoom presses.
/// </summary>
public interface IMachineInputComponent
{
    IMachineControl machineInput { get; set; }
    float fire1 { get; set; }
    float fire2 { get; set; }
    Dispatcher<IMachineInputComponent, int> firePressed { get; }
    DispatcherOnChange<IMachineInputComponent, int> zoomPressed { get; }
}
