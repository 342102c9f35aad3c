/*
 * Declares the map ping pieces. One component gives a ping's starting color and scale, camera
 * distance, and fade and growth percentages, with setters for scale, color and label. A provider
 * gives ping prefabs by type and their parent. A view shows pings at locations and raises
 * destruction and timing events.
 */
using System;
using UnityEngine;

internal interface IMapPingComponent : Svelto.ES.Legacy.IComponent
{
    Color GetMapPingInitialColor();
    Vector3 GetMapPingInitialScale();
    float GetCameraDistance();
    float GetDecresingColorPercentage();
    float GetScalingUpPercentage();
    void SetMapPingScale(Vector3 scale);
    void SetMapPingColor(Color color, Color outlineColor);
    void SetMapPingLabel(string label);
}

internal interface IPingPrefabProvider : Svelto.ES.Legacy.IComponent
{
    GameObject GetPingPrefabOfType(Simulation.PingType pingType);
    GameObject GetPingParent();
}

internal interface IPingView : Svelto.ES.Legacy.IComponent
{
    event Action OnPingDestroyed;
    event Action<float, float, int> InitializePingTimesAndNumber;
    void ShowPingAtLocation(Vector3 location, Simulation.PingType pingType, string user, float lifeTime);
}
