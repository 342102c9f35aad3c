using UnityEngine;

/// <summary>
/// The machine's power on the HUD. When something needs more power than there is, the warning
/// shows for warningDuration seconds.
/// </summary>
public sealed class PowerBar : MonoBehaviour, IPowerBarDataComponent
{
    public GameObject notEnoughPowerWarning;
    public float warningDuration = 0.5f;

    float _warningEnd;

    public float powerValue { get; set; }

    public void PlayNotEnoughPowerAnimation()
    {
        notEnoughPowerWarning.SetActive(true);
        _warningEnd = Time.time + warningDuration;
    }

    void Update()
    {
        if (notEnoughPowerWarning != null && Time.time >= _warningEnd)
            notEnoughPowerWarning.SetActive(false);
    }
}
