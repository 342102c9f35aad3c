/// <summary>
/// The machine's power, which firing and modules spend.
/// </summary>
public interface IPowerBarDataComponent
{
    float powerValue { get; set; }
    void PlayNotEnoughPowerAnimation();
}
