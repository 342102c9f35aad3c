using UnityEngine;

/// <summary>
/// Holds the player's control settings: auto aim, snapping, toggle aim, sensitivity and offset.
/// </summary>
sealed class ControlSettings : IControlSettings
{
    bool _autoAim;
    bool _snapping;
    bool _toggleAim;
    float _sensitivity;
    Vector3 _offset;

    public bool IsAutoAim()
    {
        return _autoAim;
    }

    public void SetAutoAim(bool autoAim)
    {
        _autoAim = autoAim;
    }

    public bool IsSnapping()
    {
        return _snapping;
    }

    public void SetSnapping(bool snapping)
    {
        _snapping = snapping;
    }

    public bool IsToggleAim()
    {
        return _toggleAim;
    }

    public void SetToggleAim(bool toggleAim)
    {
        _toggleAim = toggleAim;
    }

    public float GetSensitivity()
    {
        return _sensitivity;
    }

    public void SetSensitivity(float sensitivity)
    {
        _sensitivity = sensitivity;
    }

    public Vector3 GetOffset()
    {
        return _offset;
    }

    public void SetOffset(Vector3 offset)
    {
        _offset = offset;
    }
}
