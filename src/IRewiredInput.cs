/*
 * Activates, deactivates, pauses and resumes input, and reacts to Rewired controller map changes.
 */
using Rewired;

internal interface IRewiredInput
{
    void Activate();
    void Deactivate();
    void Pause();
    void Resume();
    void OnControllerMapChanged(int playerId, ControllerType controllerType, ControllerMap controllerMap, ActionElementMap elementMap);
}
