/*
 * Declares operations on cubes placed by grid position, offset and world position and typed by
 * CubeTypeID. They cover checking a type against a RaycastHit or a location, placing and spawning
 * cubes with an IMachineStatusComponent, and removing, clearing and refreshing cubes. Add/remove
 * pairs handle created, destroyed and cleared callbacks. A whole MachineModel or IItemDescriptor
 * can also be applied in one call.
 */
using System;
using UnityEngine;

internal interface ICubeWorld
{
    void AddCubeCreatedListener(Action<EquipmentItem> listener);
    void RemoveCubeCreatedListener(Action<EquipmentItem> listener);
    void AddCubeDestroyedListener(Action<EquipmentItem> listener);
    void RemoveCubeDestroyedListener(Action<EquipmentItem> listener);
    void AddClearedListener(Action listener);
    void RemoveClearedListener(Action listener);
    bool IsHitOfType(RaycastHit hit, CubeTypeID cubeType);
    bool HasCubeAt(Int3 gridPosition, Int3 offset, Vector3 worldPosition, CubeTypeID cubeType);
    bool HasCubeAt(Vector3 worldPosition, CubeTypeID cubeType);
    bool TryPlaceCube(Int3 gridPosition, IMachineStatusComponent status);
    GameObject SpawnCube(Int3 gridPosition, Int3 offset, Vector3 worldPosition, CubeTypeID cubeType, int rotation, IMachineStatusComponent status);
    GameObject SpawnCubeObject(Int3 gridPosition, Int3 offset, Vector3 worldPosition, IMachineStatusComponent status);
    void RemoveCube(EquipmentItem item);
    void ClearCubes();
    void RefreshCubes();
    void ApplyMachineModel(MachineModel model);
    void ApplyItem(IItemDescriptor item);
}
