/*
 * Declares a grid of cube cells that callers address by Int3 or Byte3 position. It has add/remove
 * pairs for callbacks that receive a Byte3 and its GridCell. Most lookups come in Int3 and Byte3
 * overloads. Registering, replacing and silently adding a cube each take a position, an
 * EquipmentItem and its GameObject. Other members set and read the grid's origin and size and
 * expose its active and dirty EquipmentItem sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal interface CollisionGrid
{
    void AddCubeChangedListener(Action<Byte3, GridCell> listener);
    void RemoveCubeChangedListener(Action<Byte3, GridCell> listener);
    void AddCubeRemovedListener(Action<Byte3, GridCell> listener);
    void RemoveCubeRemovedListener(Action<Byte3, GridCell> listener);
    GameObject GetCubeObject(Int3 position);
    GameObject GetCubeObject(Byte3 position);
    GridCell GetCubeData(Int3 position);
    GridCell GetCubeData(Byte3 position);
    void RegisterCube(Byte3 position, EquipmentItem item, GameObject cubeObject);
    void UnregisterCube(Byte3 position, EquipmentItem item, GameObject cubeObject);
    void AddMachinePartSilent(Byte3 position, EquipmentItem item, GameObject cubeObject);
    bool HasCube(Int3 position);
    bool HasCube(Byte3 position);
    bool IsCubeEmpty(Int3 position);
    bool IsCubeEmpty(Byte3 position);
    Int3 RaycastToCube(RaycastHit hit, int layer);
    void SetOrigin(byte x, byte y, byte z);
    void SetSize(byte x, byte y, byte z);
    Byte3 GetSize();
    HashSet<EquipmentItem> GetActiveCubes();
    HashSet<EquipmentItem> GetDirtyCubes();
    void MarkDirty(EquipmentItem item);
    void RemoveCube(EquipmentItem item);
    int GetCubeCount();
    List<GameObject> GetCubeObjects(Byte3 position, bool includeNeighbours, bool includeSelf);
    MachineModel GetMachineModel();
    void ClearCube(Byte3 position);
    void ReplaceCube(Byte3 position, EquipmentItem item, GameObject cubeObject);
    Byte3 GetOrigin();
    /// <summary>
    /// This returns an IEnumerator, so callers must run it as a coroutine, and the Bounds come back
    /// through onComplete rather than as a return value.
    /// </summary>
    IEnumerator BuildBoundsAsync(Action<Bounds> onComplete);
    Vector3 GetCenter(MachineModel model);
}
