/*
 * Sets the grounded flag of the locally owned machine each tick. Add stores that node's id, config
 * and rigidbody; Tick finds the node through the database given to SetQueryEngine and casts short
 * rays from the body's centre of mass against the ground layers.
 */
using UnityEngine;

using Svelto.ES;
using Svelto.Ticker;
using Svelto.IoC;

using Simulation;


sealed class MachineGroundingEngine : SingleManagedNodeEngine<MachineGroundedNode>, ITickable, IQueryableNodeEngine
{
	[Inject]
	public MachineConfigRegistry MachineConfigs
	{
		get { return _machineConfigs; }
		private set { _machineConfigs = value; }
	}

	[Inject]
	public RigidbodyRegistry BodyLookup
	{
		get { return _bodyLookup; }
		private set { _bodyLookup = value; }
	}

	void IQueryableNodeEngine.SetQueryEngine(IEngineNodeDB enginesDb)
	{
		_nodeDb = enginesDb;
	}

	void ITickable.Tick(float dt)
	{
		MachineGroundedNode node;
		if (_nodeDb.QueryNode<MachineGroundedNode>(_machineId, out node))
		{
			// Without a config the machine is always reported grounded.
			if (_machineConfig == null)
			{
				node.machineGroundedComponent.grounded = true;
				return;
			}

			Vector3 machineSize = _machineConfig.machineInfo.MachineSize;
			// Ray length is 2 plus half the machine height: a height of 3 gives 3.5.
			float rayLength = 2 + machineSize.y * 0.5f;

			var ray = new Ray(_body.worldCenterOfMass, -_body.transform.up);
			RaycastHit hit = new RaycastHit();
			bool check = Physics.Raycast(ray, out hit, 100f, Layers.GroundMask);
			var grounded = Physics.Raycast(_body.worldCenterOfMass, Vector3.down, rayLength, Layers.GroundMask);
			if (grounded == false)
				grounded = Physics.Raycast(_body.worldCenterOfMass, -_body.transform.up, rayLength, Layers.GroundMask);
			node.machineGroundedComponent.grounded = grounded;
		}
	}

	protected override void Add(MachineGroundedNode node)
	{
		if (node.ownerComponent.ownedByMe)
		{
			_machineId = node.ID;
			_machineConfig = MachineConfigs.GetConfig(node.ID);
			_body = BodyLookup.GetRigidbody(TargetType.Player, node.ID);
		}
	}

	protected override void Remove(MachineGroundedNode node)
	{

	}

	int _machineId;
	MachineConfig _machineConfig;
	Rigidbody _body;
	IEngineNodeDB _nodeDb;
	MachineConfigRegistry _machineConfigs;
	RigidbodyRegistry _bodyLookup;
}
