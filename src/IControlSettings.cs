/*
 * Declares control settings as getter and setter pairs: flags for auto-aim, snapping and
 * toggle-aim, a float sensitivity, and a Vector3 offset.
 */
using UnityEngine;

internal interface IControlSettings
{
    bool IsAutoAim();
    void SetAutoAim(bool autoAim);
    bool IsSnapping();
    void SetSnapping(bool snapping);
    bool IsToggleAim();
    void SetToggleAim(bool toggleAim);
    float GetSensitivity();
    void SetSensitivity(float sensitivity);
    Vector3 GetOffset();
    void SetOffset(Vector3 offset);
}
