using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Builds a fusion tower from its model: three bytes per cube, its grid x, y and z. The tower is an
/// inactive root with a rigidbody and a child object per cube, scaled by the fusion tower grid
/// scale; the first cube is the core that carries the tower's colours and its centre mark.
/// </summary>
internal sealed class TowerBuilder
{
    public void Build(ref TowerBuildData data, out TowerBuildResult result, out PlayerBodyNode body)
    {
        body = new PlayerBodyNode();
        body.root = new GameObject();
        body.root.SetActive(false);
        body.rigidbody = body.root.AddComponent<Rigidbody>();

        float cubeSize = TargetConfigs.configs[TargetType.FusionTower].cubeSize;
        byte[] model = data.model.GetData();
        data.cubes = new FasterList<EquipmentItem>();
        for (int i = 0; i + 2 < model.Length; i += 3)
        {
            EquipmentItem cube = new EquipmentItem();
            cube.gridPosition = new Byte3(model[i], model[i + 1], model[i + 2]);
            data.cubes.Add(cube);

            GameObject cubeObject = new GameObject();
            cubeObject.transform.parent = body.root.transform;
            cubeObject.transform.localPosition = new Vector3(cube.gridPosition.x, cube.gridPosition.y, cube.gridPosition.z) * cubeSize;
            cubeObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            cubeObject.AddComponent<CubeInstance>();
            if (i == 0)
            {
                cubeObject.AddComponent<CubeFusionTower>();
                cubeObject.AddComponent<CubeCentrePosition>();
            }
        }

        result = new TowerBuildResult();
        result.machineState = data.cubes;
    }
}
