using UnityEngine;

/// <summary>
/// Shows the speed its speedometer measures, in whole units per second.
/// </summary>
internal sealed class SpeedometerHud : MonoBehaviour
{
    public UILabel speedLabel;

    SpeedometerManager _speedometer;

    public void SetSpeedometerManager(SpeedometerManager speedometer, MatchStateTracker matchState)
    {
        _speedometer = speedometer;
    }

    void Update()
    {
        if (_speedometer != null)
        {
            speedLabel.text = Mathf.RoundToInt(_speedometer.speed).ToString();
        }
    }
}
