using System;

/// <summary>
/// Cube counts per type. Counts are uint, so none can go below zero.
/// </summary>
internal interface ICubeService
{
    void AddCountChangedListener(Action<CubeTypeID, uint> listener);
    void RemoveCountChangedListener(Action<CubeTypeID, uint> listener);
    /// <summary>
    /// Total, available and reserved are separate queries for each cube type.
    /// </summary>
    uint GetCount(CubeTypeID cubeType);
    uint GetAvailable(CubeTypeID cubeType);
    uint GetReserved(CubeTypeID cubeType);
    void AddChangedListener(Action listener);
    /// <summary>
    /// The amount is unsigned, so decreases go through Remove rather than through Add.
    /// </summary>
    void Add(CubeTypeID cubeType, uint amount);
    void Remove(CubeTypeID cubeType, uint amount);
    void Clear(CubeTypeID cubeType);
    void SetCount(CubeTypeID cubeType, uint count);
    void ResetCube(CubeTypeID cubeType);
    void Sort();
    bool Contains(CubeTypeID cubeType);
    void RemoveChangedListener(Action listener);
    /// <summary>
    /// The listener runs once the counts have been loaded.
    /// </summary>
    void AddLoadedListener(Action listener);
    /// <summary>
    /// Reloads the counts from the inventory and calls back when done.
    /// </summary>
    void RefreshInventory(Action onRefreshed);
}
