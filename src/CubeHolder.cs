using System;

/// <summary>
/// Holds the cube type the player has selected and tells the listeners when the selection changes.
/// </summary>
internal sealed class CubeHolder : ICubeHolder
{
    public event Action<CubeTypeID> OnCubeSelectedChanged;

    public CubeTypeID selectedCubeID { get; private set; }

    public void Select(CubeTypeID cubeType)
    {
        if (cubeType == selectedCubeID)
            return;
        selectedCubeID = cubeType;
        if (OnCubeSelectedChanged != null)
            OnCubeSelectedChanged(cubeType);
    }
}
