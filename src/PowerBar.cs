using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The machine's power on the HUD. When something needs more power than there is, the warning
/// shows for warningDuration seconds. The HUD's bar is kept in the power store and builds its own
/// entity once the scene's context injects it.
/// </summary>
public sealed class PowerBar : MonoBehaviour, IPowerBarDataComponent, EngineBase
{
    [Inject]
    internal UnityEnginesRoot EnginesRoot { private get; set; }

    [Inject]
    internal PowerStore PowerStore { private get; set; }

    public GameObject notEnoughPowerWarning;
    public float warningDuration = 0.5f;

    float _warningEnd;

    public float powerValue { get; set; }

    void EngineBase.OnDependenciesInjected()
    {
        PowerStore.powerBar = this;
        EnginesRoot.BuildEntity(gameObject.GetInstanceID(), gameObject);
    }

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
