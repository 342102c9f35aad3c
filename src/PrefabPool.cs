using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Builds each team's base: an inactive root with a rigidbody and its core cube, which carries
/// the beam.
/// </summary>
internal sealed class PrefabPool
{
    public TowerBuildData BuildBase(int team)
    {
        PlayerBodyNode body = new PlayerBodyNode();
        body.root = new GameObject();
        body.root.SetActive(false);
        body.rigidbody = body.root.AddComponent<Rigidbody>();

        GameObject core = new GameObject();
        core.transform.parent = body.root.transform;
        core.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        core.AddComponent<CubeInstance>();
        core.AddComponent<BaseBeamTeamSwitcher>();

        TowerBuildData baseView = new TowerBuildData();
        baseView.index = team;
        baseView.bodies = new List<PlayerBodyNode> { body };
        baseView.root = body.root;
        baseView.cubes = new FasterList<EquipmentItem>();
        baseView.cubes.Add(new EquipmentItem());
        baseView.machineState = baseView.cubes;
        return baseView;
    }
}
