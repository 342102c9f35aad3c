using System;

/// <summary>
/// The cube type the player has selected, and the event raised when the selection changes.
/// </summary>
internal interface ICubeHolder
{
    event Action<CubeTypeID> OnCubeSelectedChanged;

    CubeTypeID selectedCubeID { get; }
}
