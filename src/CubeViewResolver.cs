/*
 * Resolves the GameObject at a grid position in a player's collision grid and returns null when
 * the cell holds no item. GetPlayerCubeObject first requires the index to be a player and that
 * player's team structure to be found in the session state. GetCubeObject skips both checks.
 */
using Simulation;
using UnityEngine;

sealed class CubeViewResolver
{
    [Svelto.IoC.Inject] public ITransformController TransformController { private get; set; }
    [Svelto.IoC.Inject] public TargetingService TargetingService { private get; set; }
    [Svelto.IoC.Inject] public ITeamInfo CubeGrid { private get; set; }
    [Svelto.IoC.Inject] public SessionState ActiveTargets { private get; set; }
    [Svelto.IoC.Inject] public PlayerIdRegistry PlayerRegistry { private get; set; }
    
    /// <summary>
    /// Any failed check ends in the same null return: wrong target type, team structure not found,
    /// or empty cell.
    /// </summary>
    public GameObject GetPlayerCubeObject(Byte3 cubePosition, int myIndex)
    {
        if (PlayerRegistry.isType(TargetType.Player, myIndex))
        {
            int teamID = PlayerRegistry.GetTeamId(TargetType.Player, myIndex);
            
            if (ActiveTargets.TryGetStructure(TargetType.Player, teamID))
            {
                CollisionGrid grid = CubeGrid.GetCollisionGrid(TargetType.Player, myIndex);
                GridCell cubeCell = grid.GetCubeData(cubePosition);

                if (!cubeCell.GetItem().IsEmpty())
                {
                    return cubeCell.GetGameObject();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the grid returned for the index directly, with no type or team check.
    /// </summary>
    public GameObject GetCubeObject(Byte3 cubePosition, int index)
    {
        CollisionGrid grid = CubeGrid.GetCollisionGrid(TargetType.Player, index);
        GridCell cubeCell = grid.GetCubeData(cubePosition);

        if (!cubeCell.GetItem().IsEmpty())
        {
            return cubeCell.GetGameObject();
        }
        return null;
    }
}
