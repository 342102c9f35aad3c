/*
 * Builds a machine body through MachineBodyBuilder, then attaches motor, jet and hover-blade audio
 * components through the supplied factory and returns the built node.
 */
using UnityEngine;
using Svelto.DataStructures;
using Svelto.Factories;
using Simulation;

static class MachineAudioFactory
{
	static void AddAudioComponents(IMonoBehaviourFactory factory, PlayerBodyNode node, ref MachineConfig machineConfig)
	{
		GameObject target = node.rigidbody.gameObject;
		// All three components go on the GameObject of the node's rigidbody, captured once as
		// target before the delegates are built.
		factory.Build<MachineMotorAudio>(delegate { return target.AddComponent<MachineMotorAudio>(); });
		factory.Build<MachineJetAudio>(delegate { return target.AddComponent<MachineJetAudio>(); });
		factory.Build<MachineHoverBladeAudio>(delegate { return target.AddComponent<MachineHoverBladeAudio>(); });
	}

	public static PlayerBodyNode CreateMachineWithAudio(MachineConfig machineConfig, FasterList<Transform> transforms, FasterList<EquipmentItem> items, Vector3 position, Vector3 offset, Quaternion rotation, IMonoBehaviourFactory factory, CollisionGrid grid, TargetType targetType)
	{
		PlayerBodyNode node = MachineBodyBuilder.Build(transforms, items, position, offset, rotation, grid, targetType);

		AddAudioComponents(factory, node, ref machineConfig);

		return node;
	}
}
