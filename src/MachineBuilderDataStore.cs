using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sparse grid of machine cells keyed by packed coordinates. Each root block owns extra non-root
/// cells at its connection points.
/// </summary>
sealed class MachineBuilderDataStore : CollisionGrid
{
    public void AddCubeChangedListener(Action<Byte3, GridCell> listener)
    {
        m_OnMachinePartAdded += listener;
    }

    public void RemoveCubeChangedListener(Action<Byte3, GridCell> listener)
    {
        m_OnMachinePartAdded -= listener;
    }

    public void AddCubeRemovedListener(Action<Byte3, GridCell> listener)
    {
        m_OnMachinePartRemoved += listener;
    }

    public void RemoveCubeRemovedListener(Action<Byte3, GridCell> listener)
    {
        m_OnMachinePartRemoved -= listener;
    }

    public void SetSize(byte newWidth, byte newHeight, byte newDepth)
    {
        // Only the bounds change, so existing cells outside the new size stay stored but become
        // unreachable through GetCubeData.
        m_Width = newWidth;
        m_Height = newHeight;
        m_Depth = newDepth;
    }

    public Byte3 GetSize()
    {
        return new Byte3(m_Width, m_Height, m_Depth);
    }

    public void SetOrigin(byte x, byte y, byte z)
    {
        m_Origin = new Byte3(x, y, z);
    }

    public Byte3 GetOrigin()
    {
        return m_Origin;
    }

    public void RegisterCube(Byte3 machineArrayCoordinates, EquipmentItem machinePart, GameObject staticMesh)
    {
        // A null mesh means delete. The coordinate must already hold a cell, or the dictionary
        // lookup throws.
        if (staticMesh == null)
        {
            RemoveMachinePart(machineArrayCoordinates);
        }
        else
        {
            GridCell machineBlock = CreateMachineBlock(ref machineArrayCoordinates, machinePart, staticMesh);
            AddMachinePart(machineArrayCoordinates, machineBlock);
        }
    }

    GridCell CreateMachineBlock(
        ref Byte3 machineArrayCoordinates,
        EquipmentItem machinePart,
        GameObject staticMesh)
    {
        // The root cell, flagged true, sits at the block's own coordinate.
        GridCell machineBlock = new GridCell(
            staticMesh,
            machinePart,
            machineArrayCoordinates,
            true);
        
        List<ConnectionPoint> connectionPointList = machinePart.GetCubeInfo().GetConnectionPoints();
        
        for (var i = 0; i < connectionPointList.Count; ++i)
        {
            ConnectionPoint connectionPoint = connectionPointList[i];

            // Points at or near the block's origin (squared length up to 0.1) are skipped, since
            // the root cell already covers them.
            if (connectionPoint.offset.sqrMagnitude <= 0.1f)
            {
                continue;
            }

            // The offset is rotated by the block's orientation and then added. Byte3 arithmetic
            // can wrap if the result leaves 0..255.
            Byte3 connectionVector
                = machineArrayCoordinates + new Byte3(MachineBlockData.GetRotation(machinePart.rotationIndex) * connectionPoint.offset);
            
            // Connection cells store the root coordinate rather than their own, so they lead back
            // to the owning block.
            AddMachineBlockWithoutListeners(connectionVector, new GridCell(
                staticMesh,
                machinePart,
                machineArrayCoordinates,
                false));
            
            // Recording each connection coordinate lets RemoveMachinePart clear these cells later.
            machineBlock.GetItem().connectionCells.Add(connectionVector);
        }
        
        return machineBlock;
    }

    void AddMachinePart(Byte3 machineArrayCoordinates, GridCell machineBlock)
    {
        // The listener fires for root blocks only. Connection cells are added silently in
        // CreateMachineBlock.
        machineArrayCoordinates = AddMachineBlockWithoutListeners(machineArrayCoordinates, machineBlock);
        
        m_OnMachinePartAdded(machineArrayCoordinates, machineBlock);
    }

    Byte3 AddMachineBlockWithoutListeners(Byte3 machineArrayCoordinates, GridCell machineBlock)
    {
        uint gridKey = Byte3.GridKey(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);

        bool exists = m_MachinePartMap.ContainsKey(gridKey);
        //an occupied coordinate is only overwritten by a root block
        if (!exists || (exists && machineBlock.IsRoot()))
        {
            m_MachinePartMap[gridKey] = machineBlock;
        }

        // m_Parts is a set of items, so repeated adds for a block's cells count the item once.
        m_Parts.Add(machineBlock.GetItem());
        
        return machineArrayCoordinates;
    }

    public void AddMachinePartSilent(Byte3 machineArrayCoordinates, EquipmentItem machinePart, GameObject staticMesh)
    {
        // This is the same as RegisterCube, but no added listener is raised, which suits bulk
        // loading.
        GridCell machineBlock = CreateMachineBlock(ref machineArrayCoordinates, machinePart, staticMesh);

        AddMachineBlockWithoutListeners(machineArrayCoordinates, machineBlock);
    }
    
    void RemoveMachinePart(Byte3 machineArrayCoordinates)
    {
        uint gridKey = Byte3.GridKey(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);

        // This throws if nothing is stored at the coordinate.
        GridCell machineBlock = m_MachinePartMap[gridKey];

        // Only a root block raises the removed event. A connection cell removes its owning block
        // silently.
        if (machineBlock.IsRoot())
        {
            m_OnMachinePartRemoved(machineArrayCoordinates, machineBlock);
        }

        RemoveMachinePart(machineBlock);
    }

    public void ClearCube(Byte3 machineArrayCoordinates)
    {
        // ClearCube tolerates empty coordinates and never raises the removed listener.
        uint gridKey = machineArrayCoordinates.GridKey();

        if (m_MachinePartMap.ContainsKey(gridKey))
        {
            GridCell machineBlock = m_MachinePartMap[gridKey];
            RemoveMachinePart(machineBlock);
        }
    }

    public void UnregisterCube(Byte3 machineArrayCoordinates, EquipmentItem machinePart, GameObject staticMesh)
    {
        // The counterpart of RegisterCube: the cube and its connection cells go, and a root block
        // raises the removed listener.
        RemoveMachinePart(machineArrayCoordinates);
    }
    
    void RemoveMachinePart(GridCell machineBlock)
    {
        m_Parts.Remove(machineBlock.GetItem());
        
        //remove all nipples
        for (var i = 0; i < machineBlock.GetItem().connectionCells.Count; ++i)
        {
            uint nippleGridKey = machineBlock.GetItem().connectionCells[i].GridKey();

            GridCell nipple;
            // A connection slot is removed only while its cell still fails IsRoot, so a cell that has
            // since been replaced there survives.
            if (m_MachinePartMap.TryGetValue(nippleGridKey, out nipple) && !nipple.IsRoot())
            {
                m_MachinePartMap.Remove(nippleGridKey);
            }
        }
        machineBlock.GetItem().connectionCells.Clear();
        
        // The root entry is removed by the block's stored coordinate, which may differ from the
        // coordinate the caller passed.
        m_MachinePartMap.Remove(machineBlock.GetItem().gridPosition.GridKey());
    }

    public GridCell GetCubeData(Byte3 machineArrayCoordinates)
    {
        return GetCubeData(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);
    }

    public GridCell GetCubeData(Int3 machineArrayCoordinates)
    {
        return GetCubeData(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);
    }

    public GridCell GetCubeData(int x, int y, int z)
    {
        // The bounds check comes before the byte casts, so out-of-range ints cannot wrap onto
        // valid keys.
        if (!CheckCoordinates(x, y, z))
        {
            return null;
        }

        uint gridKey = Byte3.GridKey((byte) x, (byte) y, (byte) z);

        if (m_MachinePartMap.ContainsKey(gridKey))
        {
            return m_MachinePartMap[gridKey];
        }

        return null;
    }

    public GridCell FindCellByObject(GameObject mesh)
    {
        foreach (GridCell machinePart in m_MachinePartMap.Values)
        {
            // This is a linear scan over all cells, and it can return a connection cell since
            // those share the mesh.
            if (machinePart.GetGameObject() != null && machinePart.GetGameObject() == mesh)
            {
                return machinePart;
            }
        }

        return null;
    }

    public GameObject GetCubeObject(Byte3 machineArrayCoordinates)
    {
        return GetCubeObject(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);
    }

    public GameObject GetCubeObject(Int3 machineArrayCoordinates)
    {
        return GetCubeObject(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);
    }

    public GameObject GetCubeObject(int x, int y, int z)
    {
        GridCell machinePart = GetCubeData(x, y, z);

        if (machinePart != null)
        {
            return machinePart.GetGameObject();
        }

        return null;
    }

    public bool HasCube(Byte3 machineArrayCoordinates)
    {
        return GetCubeData(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z) != null;
    }

    public bool HasCube(Int3 machineArrayCoordinates)
    {
        return GetCubeData(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z) != null;
    }

    public bool CheckCoordinates(Int3 machineArrayCoordinates)
    {
        return CheckCoordinates(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);
    }

    public bool CheckCoordinates(Byte3 machineArrayCoordinates)
    {
        return CheckCoordinates(machineArrayCoordinates.x, machineArrayCoordinates.y, machineArrayCoordinates.z);
    }

    public bool CheckCoordinates(int x, int y, int z)
    {
        if (
            x < 0 || y < 0 || z < 0 ||
            x >= m_Width ||
            y >= m_Height ||
            z >= m_Depth)
        {
            return false;
        }

        return true;
    }

    public bool IsCubeEmpty(Int3 machineArrayCoordinates)
    {
        return IsCubeEmpty(GetCubeData(machineArrayCoordinates));
    }

    public bool IsCubeEmpty(Byte3 machineArrayCoordinates)
    {
        return IsCubeEmpty(GetCubeData(machineArrayCoordinates));
    }

    static bool IsCubeEmpty(GridCell machineBlock)
    {
        // A coordinate with no cell, or whose cube has no health left, is empty.
        return machineBlock == null || machineBlock.GetItem().IsEmpty();
    }
    
    public Int3 RaycastToCube(RaycastHit hit, int blockOffset)
    {
        return SweepMath.GetGridCell(hit.point + hit.normal * (blockOffset * TargetConfigs.configs[TargetType.Player].halfCubeSize),
                TargetType.Player);
    }

    public void ReplaceCube(Byte3 machineArrayCoordinates, EquipmentItem machinePart, GameObject staticMesh)
    {
        if (staticMesh == null)
        {
            RemoveMachinePart(machineArrayCoordinates);
        }
        else
        {
            // The cell is stored as root, so it overwrites the coordinate and is saved; it has no
            // connection cells.
            AddMachinePart(machineArrayCoordinates, new GridCell(staticMesh, machinePart, machineArrayCoordinates, true));
        }
    }

    public HashSet<EquipmentItem> GetPendingMachines()
    {
        return m_PendingMachines;
    }

    public void AddPendingMachine(EquipmentItem machinePart)
    {
        m_PendingMachines.Add(machinePart);
    }

    public void RemovePendingMachine(EquipmentItem machinePart)
    {
        m_PendingMachines.Remove(machinePart);
    }

    public HashSet<EquipmentItem> GetDirtyCubes()
    {
        return m_DirtyCubes;
    }

    public void MarkDirty(EquipmentItem machinePart)
    {
        m_DirtyCubes.Add(machinePart);
    }

    public void RemoveCube(EquipmentItem machinePart)
    {
        // The item's cube leaves the grid silently, as with ClearCube, and is no longer dirty.
        m_DirtyCubes.Remove(machinePart);
        ClearCube(machinePart.gridPosition);
    }

    public int GetCubeCount()
    {
        return m_Parts.Count;
    }
    
    public HashSet<EquipmentItem> GetActiveCubes()
    {
        // This returns the live set, so callers must not change it while the grid is in use.
        return m_Parts;
    }

    public List<GameObject> GetCubeObjects(Byte3 machineArrayCoordinates, bool includeNippleBuddies, bool ignoreType)
    {
        List<GameObject> parts = new List<GameObject>();
        
        GameObject gameObject = GetCubeObject(machineArrayCoordinates);
        
        if (gameObject != null)
        {
            parts.Add(gameObject);

            if (includeNippleBuddies == true)
            {
                GetBlocksConnectedTo(machineArrayCoordinates, ref parts, ignoreType);
            }
        }

        return parts;
    }

    /// <summary>
    /// A flood fill across face neighbours. Recursion depth grows with the number of connected
    /// blocks, and ignoreType is not used here.
    /// </summary>
    void GetBlocksConnectedTo(Byte3 machineArrayCoordinates, ref List<GameObject> partsConnected, bool ignoreType)
    {
        for (int i = 0; i < CubeParts.GetFaceCount(); i ++)
        {
            Byte3 newCoordinates = machineArrayCoordinates + CubeFaceSteps.GetStep((CubeFace) i);
            
            GameObject part = GetCubeObject(newCoordinates);

            if (part != null)
            {
                // The Contains check on the list stops revisits and infinite recursion, but costs
                // linear time per neighbour.
                if (!partsConnected.Contains(part))
                {
                    partsConnected.Add(part);

                    GetBlocksConnectedTo(newCoordinates, ref partsConnected, ignoreType);
                }
            }
        }
    }

    public MachineModel GetMachineModel()
    {
        MachineModel newModel = new MachineModel();
        
        foreach (GridCell machineblock in m_MachinePartMap.Values)
        {
            // Only root cells are serialized. Connection cells are rebuilt from the item data on
            // load.
            if (machineblock.IsRoot() == false)
            {
                continue;
            }

            EquipmentItem item = machineblock.GetItem();
            GameObject mesh = machineblock.GetGameObject();
            
            // Add to our new macModel
            MachineBlockData macModelBlock = new MachineBlockData();
            macModelBlock.cubeType = item.GetCubeInfo().cubeType;
            macModelBlock.gridPosition = machineblock.GetPosition();
            macModelBlock.rotationIndex = (byte) MachineBlockData.GetNearestRotationIndex(mesh.transform.rotation);
            macModelBlock.paintIndex = item.paintIndex;

            newModel.GetBlockList().Add(macModelBlock);
        }

        return newModel;
    }

    public Byte3 FindBoundingBox()
    {
        Byte3 size = new Byte3();

        Dictionary<uint, GridCell>.Enumerator enumerator = m_MachinePartMap.GetEnumerator();
        if (enumerator.MoveNext())
        {
            Byte3 position = enumerator.Current.Value.GetPosition();
            byte minX = position.x;
            byte minY = position.y;
            byte minZ = position.z;
            byte maxX = minX;
            byte maxY = minY;
            byte maxZ = minZ;

            while (enumerator.MoveNext())
            {
                position = enumerator.Current.Value.GetPosition();
                minX = Math.Min(minX, position.x);
                minY = Math.Min(minY, position.y);
                minZ = Math.Min(minZ, position.z);
                maxX = Math.Max(maxX, position.x);
                maxY = Math.Max(maxY, position.y);
                maxZ = Math.Max(maxZ, position.z);
            }

            // The result is max minus min and not the count of cells. Cells at x 2 and 5 give 3,
            // and an empty or single-cell grid gives 0.
            size.x = (byte) (maxX - minX);
            size.y = (byte) (maxY - minY);
            size.z = (byte) (maxZ - minZ);
        }
        
        return size;
    }

    public IEnumerator BuildBoundsAsync(Action<Bounds> callback)
    {
        bool hasBounds = false;
        Bounds bounds = new Bounds();

        int checkCount = 0;
        // The map is copied because the loop yields across frames, and the grid may change
        // meanwhile.
        Dictionary<uint, GridCell> tempMap = new Dictionary<uint, GridCell>(m_MachinePartMap);

        var enumer = tempMap.GetEnumerator();
        while (enumer.MoveNext())
        {
            GameObject part = enumer.Current.Value.GetGameObject();
            
            // This throws if a cell's mesh was destroyed between frames.
            Collider[] colliders = part.GetComponentsInChildren<Collider>();

            for (int i = 0; i < colliders.Length; i ++)
            {
                Collider collider = colliders[i];
                
                if (hasBounds)
                {
                    bounds.Encapsulate(collider.bounds);
                }
                else
                {
                    // The first collider seeds the bounds directly. Encapsulating into the default
                    // Bounds would wrongly include the origin.
                    bounds.center = collider.bounds.center;
                    bounds.extents = collider.bounds.extents;
                    bounds.max = collider.bounds.max;
                    bounds.min = collider.bounds.min;
                    bounds.size = collider.bounds.size;
                    hasBounds = true;
                }
            }
            ++checkCount;
            // The loop yields after every 30 cells to spread the collider work over frames.
            if (checkCount >= MAXPARTSPERFRAMES)
            {
                checkCount = 0;
                yield return null;
            }
        }

        if (hasBounds == false)
        {
            // With no colliders, the centre falls back to the middle of the grid.
            var boundsCenter = new Byte3((byte) (m_Width / 2), (byte) (m_Height / 2), (byte) (m_Depth / 2));
            bounds.center = SweepMath.GetCubePosition(boundsCenter, TargetType.Player);
        }

        // Make sure the extents have at least one cube.
        if (bounds.size.x < 1)
        {
            bounds.Expand(SweepMath.GetCubePosition(new Byte3(1, 0, 0), TargetType.Player));
        }
        if (bounds.size.y < 1)
        {
            bounds.Expand(SweepMath.GetCubePosition(new Byte3(0, 1, 0), TargetType.Player));
        }
        if (bounds.size.z < 1)
        {
            bounds.Expand(SweepMath.GetCubePosition(new Byte3(0, 0, 1), TargetType.Player));
        }

        callback(bounds);
    }

    public Vector3 GetCenter(MachineModel model)
    {
        // Min starts at 255 and max at 0, so an empty model gives max minus min wrapped in byte
        // arithmetic.
        var min = new Byte3(255, 255, 255);
        var max = new Byte3(0, 0, 0);

        foreach (MachineBlockData block in model.GetBlockList().GetBlocks())
        {
            if (block.gridPosition.x < min.x)
            {
                min.x = block.gridPosition.x;
            }
            if (block.gridPosition.y < min.y)
            {
                min.y = block.gridPosition.y;
            }
            if (block.gridPosition.z < min.z)
            {
                min.z = block.gridPosition.z;
            }
            if (block.gridPosition.x > max.x)
            {
                max.x = block.gridPosition.x;
            }
            if (block.gridPosition.y > max.y)
            {
                max.y = block.gridPosition.y;
            }
            if (block.gridPosition.z > max.z)
            {
                max.z = block.gridPosition.z;
            }
        }

        var bbsize = max - min;

        // Half sizes in block coordinates
        float fwidth = bbsize.x * 0.5f;
        float fdepth = bbsize.z * 0.5f;
        float width = m_Width * 0.5f;
        float depth = m_Depth * 0.5f;

        // The extra 0.5 moves from the block corner to the block centre. With min.x 2 and width 4,
        // fwidth is 2 and xCentPos is 4.5.
        float xCentPos = min.x + fwidth + 0.5f;
        float zCentPos = min.z + fdepth + 0.5f;
        int xDeltaPos = 0, zDeltaPos = 0;
        if (xCentPos != width || zCentPos != depth)
        {
            // The axes are crossed: the x delta comes from depth and z, and the result vector
            // swaps them again. The int casts truncate toward zero.
            xDeltaPos = (int) (depth - zCentPos);
            zDeltaPos = (int) (width - xCentPos);
        }

        return new Vector3(zDeltaPos, 0, xDeltaPos);
    }

    /// <summary>
    /// The number of cells BuildBoundsAsync handles before yielding a frame.
    /// </summary>
    const int MAXPARTSPERFRAMES = 30;

    /// <summary>
    /// The machines width in blocks
    /// </summary>
    byte m_Width = 255;

    /// <summary>
    /// The machines height in blocks
    /// </summary>
    byte m_Height = 255;

    /// <summary>
    /// The machines depth in blocks
    /// </summary>
    byte m_Depth = 255;

    /// <summary>
    /// Keeps track of the machine blocks inside the machine.
    /// </summary>
    Dictionary<uint, GridCell> m_MachinePartMap = new Dictionary<uint, GridCell>();

    HashSet<EquipmentItem> m_Parts = new HashSet<EquipmentItem>();
    HashSet<EquipmentItem> m_PendingMachines = new HashSet<EquipmentItem>();
    HashSet<EquipmentItem> m_DirtyCubes = new HashSet<EquipmentItem>();
    Byte3 m_Origin;

    /// <summary>
    /// Empty delegates let the events be invoked without a null check, even after every listener is
    /// removed.
    /// </summary>
    Action<Byte3, GridCell> m_OnMachinePartAdded = delegate {  };
    Action<Byte3, GridCell> m_OnMachinePartRemoved = delegate {  };
}
