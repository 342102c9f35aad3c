/*
 * Gives a machine a speedometer HUD only if some child of its rigidbody has a CubeSpeedometer. It
 * registers the rigidbody and ticker with the base manager. It then builds the HUD object from a
 * looked-up name and hands it this manager and the match state tracker.
 */
using Svelto.Factories;
using Svelto.Ticker;
using UnityEngine;

internal sealed class SpeedometerHudFactory : SpeedometerManager
{
    protected override int Priority
    {
        get { return 15; }
    }

    internal void AttachSpeedometer(Rigidbody rigidbody, ITicker ticker, IGameObjectFactory gameObjectFactory, MatchStateTracker matchState)
    {
        CubeSpeedometer[] speedometers = rigidbody.GetComponentsInChildren<CubeSpeedometer>();
        // Machines without speedometer cubes get neither registration nor a HUD.
        if (speedometers.Length == 0)
        {
            return;
        }

        base.Register(rigidbody, ticker);
        BuildHud(gameObjectFactory, matchState);
    }

    void BuildHud(IGameObjectFactory gameObjectFactory, MatchStateTracker matchState)
    {
        GameObject hudObject = gameObjectFactory.Build(StringLookup.Get(1840111503));
        SpeedometerHud speedometerHud = hudObject.GetComponent<SpeedometerHud>();
        speedometerHud.SetSpeedometerManager(this, matchState);
    }
}
