/*
 * Runs lock-on for the local player's rocket launcher and seeker weapons. While active, each tick
 * casts a ray from the screen centre and starts a lock on a non-ally player it hits, or with loose
 * lock on the best player in a cone, then raises the lock through stages 1 to 3. OnWeaponChanged
 * loads the weapon parameters from the nodes Add has grouped by item descriptor. Every stage
 * change and reset passes through NotifyLockState, and the marker presenter follows the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;
using Simulation;
using Svelto.ServiceLayer;
using Svelto.IoC;
using Svelto.DataStructures;

sealed class LockOnEngine : INodeEngine<INode>, EngineBase, IWaitForFrameworkDestruction, ITickable
{
	[Inject]
	internal EntityLookup EntityLookup
	{
		private get { return _entityLookup; }
		set { _entityLookup = value; }
	}

	[Inject]
	internal PlayerIdRegistry TargetMapper
	{
		private get { return _targetMapper; }
		set { _targetMapper = value; }
	}

	[Inject]
	internal ITargetLookup TargetFilter
	{
		private get { return _targetFilter; }
		set { _targetFilter = value; }
	}

	[Inject]
	internal LockOnMarker LockOnPresenter
	{
		private get { return _lockOnPresenter; }
		set { _lockOnPresenter = value; }
	}

	[Inject]
	internal CommandBuilder CommandFactory
	{
		private get { return _commandFactory; }
		set { _commandFactory = value; }
	}

	[Inject]
	internal ItemRegistry ItemEvents
	{
		private get { return _itemEvents; }
		set { _itemEvents = value; }
	}

	[Inject]
	internal LockOnResourceLoader ResourceLoader
	{
		private get { return _resourceLoader; }
		set { _resourceLoader = value; }
	}

	[Inject]
	internal ITeamInfo MachineLookup
	{
		private get { return _machineLookup; }
		set { _machineLookup = value; }
	}

	[Inject]
	internal SessionState TargetValidator
	{
		private get { return _targetValidator; }
		set { _targetValidator = value; }
	}

	[Inject]
	internal RigidbodyRegistry BodyLookup
	{
		private get { return _bodyLookup; }
		set { _bodyLookup = value; }
	}

	[Inject]
	internal GameEventRegistry SimulationEvents
	{
		private get { return _simulationEvents; }
		set { _simulationEvents = value; }
	}

	[Inject]
	internal ModuleActionEvent ModuleActionEvents
	{
		private get { return _moduleActionEvents; }
		set { _moduleActionEvents = value; }
	}

	/// <summary>
	/// Subscribes the selection handlers to the two observers; OnFrameworkDestroyed removes them.
	/// </summary>
	public LockOnEngine(LockOnStateObservable lockOnObservable, HealthChangedObserver itemDescriptorSelectedObservable, MachineDestroyedObserver itemDescriptorDeselectedObservable)
	{
		_lockOnObservable = lockOnObservable;
		_itemSelectedObservable = itemDescriptorSelectedObservable;
		_itemSelectedObservable.AddAction(OnItemSelected);
		_itemDeselectedObservable = itemDescriptorDeselectedObservable;
		_itemDeselectedObservable.AddAction(OnItemDeselected);
	}

	/// <summary>
	/// Creates _lockOnNodes and the lock-on command, which Add, Remove, OnWeaponChanged and
	/// NotifyLockState use, so this must run before nodes arrive.
	/// </summary>
	void EngineBase.OnDependenciesInjected()
	{
		_lockOnNodes = new Dictionary<int, LockOnTargetNode>();
		_lockOnCommand = CommandFactory.Build<SendLockOnCommand>();
		ItemEvents.AddWeaponSelectedListener(OnWeaponChanged);
		SimulationEvents.AddItemsChangedListener(OnEquipmentChanged);
		ModuleActionEvents.AddAction(OnModuleAction);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ItemEvents.RemoveWeaponSelectedListener(OnWeaponChanged);
		_itemSelectedObservable.RemoveAction(OnItemSelected);
		_itemDeselectedObservable.RemoveAction(OnItemDeselected);
		SimulationEvents.RemoveItemsChangedListener(OnEquipmentChanged);
		ModuleActionEvents.RemoveAction(OnModuleAction);
	}

	/// <summary>
	/// A module action by the locked player drops the lock.
	/// </summary>
	void OnModuleAction(int playerId)
	{
		if (_targetPlayerId == playerId && _isLocking)
			ResetLockOn();
	}

	void OnEquipmentChanged(int playerId, FasterList<EquipmentItem> items, bool destroyed)
	{
		// Only the locked target's destroyed equipment drops the lock.
		if (destroyed && _isLocking && _targetPlayerId == playerId)
			ResetLockOn();
	}

	/// <summary>
	/// An item of the same RocketLauncher or Seeker category as the selected weapon pauses lock-on
	/// and resets any lock in progress; OnItemDeselected resumes it for the same pair.
	/// </summary>
	void OnItemSelected(IItemDescriptor itemDescriptor)
	{
		if (_selectedItem != null)
			if (((itemDescriptor.itemCategory == ItemCategory.RocketLauncher && _selectedItem.itemCategory == ItemCategory.RocketLauncher) || (itemDescriptor.itemCategory == ItemCategory.Seeker && _selectedItem.itemCategory == ItemCategory.Seeker)))
			{
				_isActive = false;
				_isLocking = _isChangingTarget = false;
				if (_lockStage > 0)
					ResetLockOn();
			}
	}

	void OnItemDeselected(IItemDescriptor itemDescriptor)
	{
		if (_selectedItem != null)
			if (((_selectedItem.itemCategory == ItemCategory.RocketLauncher && itemDescriptor.itemCategory == ItemCategory.RocketLauncher) || (_selectedItem.itemCategory == ItemCategory.Seeker && itemDescriptor.itemCategory == ItemCategory.Seeker)))
			{
				_isActive = true;
			}
	}

	/// <summary>
	/// While _isActive is false a held lock is neither updated nor released.
	/// </summary>
	void ITickable.Tick(float dt)
	{
		if (_isActive)
			UpdateLockOn();
	}

	public Type[] AcceptedNodes()
	{
		return new Type[] {typeof(LockOnTargetNode) };
	}

	/// <summary>
	/// Only locally owned weapon nodes are kept, indexed by ID and grouped per item descriptor;
	/// each overwrites _ownerId and _machineId, so the last added node wins.
	/// </summary>
	public void Add(INode obj)
	{
		LockOnTargetNode node = obj as LockOnTargetNode;
		if (node.owner.weaponOwnedByMe)
		{
			_lockOnNodes[node.ID] = node;
			_ownerId = node.owner.ownerId;
			_machineId = node.owner.machineId;

			List<LockOnTargetNode> nodes;
			if (_nodesByItem.TryGetValue(node.itemDescriptorComponent.itemDescriptor, out nodes) == false)
				_nodesByItem[node.itemDescriptorComponent.itemDescriptor] = nodes = new List<LockOnTargetNode>();
			nodes.Add(node);
		}
	}

	public void Remove(INode obj)
	{
		LockOnTargetNode node = obj as LockOnTargetNode;
		if (node.owner.weaponOwnedByMe)
		{
			_lockOnNodes.Remove(node.ID);
			_nodesByItem[node.itemDescriptorComponent.itemDescriptor].Remove(node);
			// An item with no node left is forgotten, so selecting it again finds no parameters.
			if (_nodesByItem[node.itemDescriptorComponent.itemDescriptor].Count == 0)
				_nodesByItem.Remove(node.itemDescriptorComponent.itemDescriptor);
		}
	}

	void UpdateLockOn()
	{
		Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
		bool didHit = Physics.Raycast(ray.origin, ray.direction, out RaycastHit hit, _maxRange, Layers.LockOnMask);
		bool foundExcludedPlayer = false;

		// A player hit counts as excluded when any owned node lists its machine id.
		if (didHit && TargetLayers.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player)
		{
			Transform hitPlayerOrigTransform = hit.collider.gameObject.transform;
			int hitMachineId = GetMachineId(hitPlayerOrigTransform);

			var nodeEnumerator = _lockOnNodes.GetEnumerator();
			while (nodeEnumerator.MoveNext())
			{
				var entry = nodeEnumerator.Current;
				if (entry.Value.playersExcludedComponent.playersExcludedFromLockOn.Contains(hitMachineId))
				{
					foundExcludedPlayer = true;
				}
			}
		}

		if (_isLocking == false)
		{
			// Without a lock, a direct hit on a non-excluded player starts one unless it is an
			// ally; a miss, a non-player hit or an excluded player sends loose-lock weapons to the
			// cone search instead.
			if (didHit && TargetLayers.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player && foundExcludedPlayer == false)
			{
				Transform hitTransform = hit.collider.gameObject.transform;
				int machineId = GetMachineId(hitTransform);
				int playerId = TargetMapper.CalculatePlayerId(TargetType.Player, machineId);

				if (TargetFilter.IsAllyTarget(TargetType.Player, playerId) == false)
					StartLockOn(playerId, machineId, ref hit, ref ray);
			}
			else if (_isLooseLock)
			{
				SearchLockOnCone();
			}
		}
		else
		{
			// An invalid target ends the lock at once.
			if (TargetValidator.IsTargetValid(TargetType.Player, _targetPlayerId) == false)
			{
				ResetLockOn();
				return;
			}

			if (_targetItem == null || _targetItem.IsEmpty())
			{
				// The target's first active cube becomes the aim item, or an empty grid ends the
				// lock; either way the tick ends here.
				if (_targetMachineId >= 0)
				{
					HashSet<EquipmentItem> items = MachineLookup.GetCollisionGrid(TargetType.Player, _targetMachineId).GetActiveCubes();
					var itemEnumerator = items.GetEnumerator();
					if (items.Count > 0 && itemEnumerator.MoveNext())
					{
						_targetItem = itemEnumerator.Current;
						LockOnPresenter.MoveTo(_targetBody.worldCenterOfMass);
					}
					else
					{
						ResetLockOn();
					}
					return;
				}
			}

			// A kept lock times a switch to another non-excluded player under the crosshair: a new
			// or different machine restarts a _changeLockTime countdown, and holding that machine
			// until it ends drops the lock so a later tick can lock it. With 0.5 and a first
			// sighting at 10, the drop comes at 10.5 or later.
			if (UpdateLockedTarget(didHit, ref hit, ref ray, foundExcludedPlayer) && didHit)
			{
				if (TargetLayers.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player && foundExcludedPlayer == false)
				{
					int newTarget = GetMachineId(hit.collider.gameObject.transform);
					if (newTarget != _targetMachineId)
					{
						if (_isChangingTarget == false || _pendingTargetId != newTarget)
						{
							_isChangingTarget = true;
							_changeTargetTime = Time.time + _changeLockTime;
							_pendingTargetId = newTarget;
						}
						else if (Time.time >= _changeTargetTime)
						{
							ResetLockOn();
						}
					}
				}
				else
				{
					// Hitting a non-player or an excluded player cancels a pending switch.
					_isChangingTarget = false;
				}
			}
		}
	}

	/// <summary>
	/// Collects valid players inside the cone, best aligned first, and tries to lock the first
	/// non-ally player that a ray toward a candidate reaches.
	/// </summary>
	void SearchLockOnCone()
	{
		List<int> players = TargetFilter.GetTargetIds(TargetType.Player);
		Ray ray = Camera.main.ScreenPointToRay(_screenCenter);
		Vector3 origin = ray.origin;
		Vector3 heading = ray.direction.normalized;

		// Exclusions are read from the first node in _lockOnNodes only.
		var nodeEnumerator = _lockOnNodes.GetEnumerator();
		nodeEnumerator.MoveNext();

		for (int i = 0; i < players.Count; i++)
		{
			int playerId = players[i];
			int machineId = TargetMapper.CalculateSoldierId(TargetType.Player, playerId);
			bool playerNotLockable = false;

			if (nodeEnumerator.Current.Value.playersExcludedComponent.playersExcludedFromLockOn.Contains(machineId))
			{
				playerNotLockable = true;
			}
			if (TargetValidator.IsTargetValid(TargetType.Player, playerId) && playerNotLockable == false)
			{
				Rigidbody body = BodyLookup.GetRigidbody(TargetType.Player, machineId);
				Vector3 direction = (body.worldCenterOfMass - origin).normalized;
				// Both vectors are normalized, so dot is the cosine of the angle off the aim; a
				// threshold of 0.9 admits about 25.8 degrees.
				float dot = Vector3.Dot(heading, direction);
				if (dot > _lockOnConeDot)
				{
					ConeCandidate candidate = new ConeCandidate(direction, dot);
					bool append = true;

					// Keeps descending dot order: 0.99 and 0.92 plus a new 0.95 give 0.99, 0.95,
					// 0.92.
					for (int j = 0; j < _coneCandidates.Count; j++)
					{
						if (_coneCandidates[j].Dot < dot)
						{
							_coneCandidates.Insert(j, candidate);
							append = false;
							break;
						}
					}

					if (append)
						_coneCandidates.Add(candidate);
				}
			}
		}

		if (_coneCandidates.Count > 0)
		{
			for (int i = 0; i < _coneCandidates.Count; i++)
			{
				// Rays go best candidate first; the player a ray actually reaches is the one
				// checked, and the first non-ally one ends the search whether or not StartLockOn
				// succeeds.
				if (Physics.Raycast(ray.origin, _coneCandidates[i].Direction, out RaycastHit hit, _maxRange, Layers.LockOnMask))
				{
					TargetType hitType = TargetLayers.GetTargetType(hit.collider.gameObject.layer);

					if (hitType == TargetType.Player)
					{
						Transform hitTransform = hit.collider.gameObject.transform;
						int machineId = GetMachineId(hitTransform);
						int playerId = TargetMapper.CalculatePlayerId(TargetType.Player, machineId);

						if (TargetFilter.IsAllyTarget(TargetType.Player, playerId) == false)
						{
							StartLockOn(playerId, machineId, ref hit, ref ray);
							break;
						}
					}
				}
			}

			// The reused list must be empty for the next search.
			_coneCandidates.Clear();
		}
	}

	/// <summary>
	/// Returns true while the lock is kept, advancing its stage, and false after ResetLockOn. A
	/// direct hit on the locked machine that yields an item keeps it outright; otherwise the target
	/// must be unblocked, in the cone and in range.
	/// </summary>
	bool UpdateLockedTarget(bool didHit, ref RaycastHit hit, ref Ray ray, bool foundExcludedPlayer)
	{
		bool isBlocked = false;
		bool instantTarget = false;
		float targetDot = 1f;

		if (didHit && TargetLayers.GetTargetType(hit.collider.gameObject.layer) == TargetType.Player)
		{
			int machineId = GetMachineId(hit.collider.gameObject.transform);
			EquipmentItem hitItem;
			if (machineId == _targetMachineId && TryGetHitItem(ref hit, ref ray, machineId, out hitItem))
			{
				_targetItem = hitItem;
				_targetBody = hit.collider.attachedRigidbody;
				instantTarget = true;
			}
		}

		if (instantTarget == false)
		{
			// The cone test aims at the locked item's point from GetTargetPoint.
			Ray screenRay = Camera.main.ScreenPointToRay(_screenCenter);
			Vector3 toTarget = (GetTargetPoint() - screenRay.origin).normalized;
			targetDot = Vector3.Dot(screenRay.direction.normalized, toTarget);

			// Anything other than the locked machine on the line to the target blocks the lock.
			// The occlusion test is skipped when the target body is on Layers.UnoccludedMachineLayer.
			if (_targetBody.gameObject.layer != Layers.UnoccludedMachineLayer && Physics.Raycast(screenRay.origin, toTarget, out RaycastHit blockingHit, _maxRange, Layers.LockOnMask))
			{
				TargetType hitType = TargetLayers.GetTargetType(blockingHit.collider.gameObject.layer);
				if (hitType == TargetType.Player)
				{
					Transform hitTransform = blockingHit.collider.gameObject.transform;
					int machineId = GetMachineId(hitTransform);

					if (machineId != _targetMachineId)
					{
						isBlocked = true;
					}
				}
				else
				{
					isBlocked = true;
				}
			}
		}

		LockOnPresenter.MoveTo(_targetBody.worldCenterOfMass);

		// Compared squared: a _maxRange of 100 allows a sqrDistance up to 10000.
		float sqrDistance = (_targetBody.worldCenterOfMass - ray.origin).sqrMagnitude;

		if (instantTarget || (isBlocked == false && targetDot > _lockOnConeDot && sqrDistance <= _maxRange * _maxRange))
		{
			if (foundExcludedPlayer == false)
			{
				// Each step waits half of _lockTime: with 2 and StartLockOn at 10, stage 2 comes
				// after 11 and stage 3 after 12.
				if (_lockStage < 3 && Time.time > _nextLockStepTime)
				{
					_nextLockStepTime = Time.time + _lockTime / 2f;
					_lockStage++;
					LockOnPresenter.ShowLockStage(_lockStage);
					NotifyLockState();
				}
				// Every tick a full lock is kept pushes the release deadline forward.
				if (_lockStage == 3)
					_fullLockReleaseEnd = Time.time + _fullLockReleaseTime;
				return true;
			}
		}

		// Only stage 3 sets _fullLockReleaseEnd, so a partial lock that fails the checks resets at
		// once, while a full lock survives unblocked losses until the deadline.
		if (isBlocked == false && Time.time < _fullLockReleaseEnd)
		{
			return true;
		}
		ResetLockOn();
		return false;
	}

	/// <summary>
	/// Locks only if the sweep finds an item of the hit machine, then shows stage 1 and schedules
	/// the next step half of _lockTime later.
	/// </summary>
	void StartLockOn(int playerId, int machineId, ref RaycastHit hit, ref Ray ray)
	{
		if (TryGetHitItem(ref hit, ref ray, machineId, out EquipmentItem hitItem))
		{
			_targetItem = hitItem;
			_targetPlayerId = playerId;
			_targetMachineId = machineId;
			_targetBody = hit.collider.attachedRigidbody;
			_nextLockStepTime = Time.time + _lockTime / 2f;
			_isLocking = true;
			_lockStage = 1;
			NotifyLockState();
			LockOnPresenter.MoveTo(GetTargetPoint());
			LockOnPresenter.ShowLockStage(_lockStage);
		}
	}

	/// <summary>
	/// _targetPlayerId is left as is, so the stage 0 notification still names the last target.
	/// </summary>
	void ResetLockOn()
	{
		_isLocking = _isChangingTarget = false;
		_lockStage = 0;
		_targetMachineId = -1;
		_fullLockReleaseEnd = 0f;
		LockOnPresenter.ShowLockStage(_lockStage);
		NotifyLockState();
	}

	/// <summary>
	/// With _notifyTargetOfLock off, the command is sent only for full lock and release; the
	/// observable gets every change, flagged true only at stage 3.
	/// </summary>
	void NotifyLockState()
	{
		if (_notifyTargetOfLock || _lockStage == 3 || _lockStage == 0)
		{
			LockOnPacket command = new LockOnPacket(_ownerId, _targetPlayerId, _lockStage, _itemCategory);
			_lockOnCommand.Inject(command);
			_lockOnCommand.Execute();
		}

		LockOnData lockOnData = new LockOnData(_ownerId, _targetPlayerId, _targetMachineId, _lockStage == 3);
		_lockOnObservable.Dispatch(ref lockOnData);
	}

	/// <summary>
	/// Only the local machine with owned nodes is handled. Any lock is dropped; RocketLauncher and
	/// Seeker copy parameters from the descriptor's first node and activate, other categories
	/// deactivate. A lock-capable descriptor with no nodes leaves _isActive and the old parameters
	/// as they were.
	/// </summary>
	void OnWeaponChanged(int machineId, IItemDescriptor itemDescriptor)
	{
		if (machineId == _machineId && _lockOnNodes.Count > 0)
		{
			_isLocking = _isChangingTarget = false;
			if (_lockStage > 0)
				ResetLockOn();

			_selectedItem = itemDescriptor;
			_itemCategory = itemDescriptor.itemCategory;
			if (_itemCategory == ItemCategory.RocketLauncher || _itemCategory == ItemCategory.Seeker)
			{
				if (_nodesByItem.TryGetValue(itemDescriptor, out List<LockOnTargetNode> nodes))
				{
					LockOnTargetNode node = nodes[0];
					ILockOnTargetingParametersComponent parameters = node.lockOn;

					_maxRange = node.range.maxRange;
					_lockTime = parameters.lockTime;
					_changeLockTime = parameters.changeLockTime;
					_lockOnConeDot = parameters.lockOnConeDot;
					_fullLockReleaseTime = parameters.fullLockReleaseTime;
					_isLooseLock = parameters.isLooseLock;
					_notifyTargetOfLock = parameters.notifyTargetOfLock;
					_isActive = true;
				}
			}
			else
			{
				_isActive = false;
			}
		}
	}

	/// <summary>
	/// Maps a hit collider's tagged root object to a machine id.
	/// </summary>
	int GetMachineId(Transform transform)
	{
		GameObject root = EventTextCodec.FindParentWithTag(transform);
		return EntityLookup.CalculateAssetID(TargetType.Player, root);
	}

	/// <summary>
	/// Sweeps the machine's grid from the hit point along the ray and returns the item in the first
	/// hit cell, or false and null.
	/// </summary>
	bool TryGetHitItem(ref RaycastHit hit, ref Ray ray, int machineId, out EquipmentItem hitItem)
	{
		CollisionGrid grid = MachineLookup.GetCollisionGrid(TargetType.Player, machineId);
		Rigidbody body = BodyLookup.GetRigidbody(TargetType.Player, machineId);

		_sweepRequest.Initialize(hit.point, body, ray.origin, ray.direction, _maxRange, grid, TargetType.Player, null);
		HitResult[] hits = new HitResult[1];
		int hitCount = ShieldSweepCollector.SweepHits(_sweepRequest, hits);

		if (hitCount > 0)
		{
			hitItem = grid.GetCubeData(hits[0].hitData.Cell).GetItem();
			return true;
		}

		hitItem = null;
		return false;
	}

	/// <summary>
	/// World point of the target item: its grid position rotated by the target body and offset by
	/// the body position.
	/// </summary>
	Vector3 GetTargetPoint()
	{
		return _targetBody.position + _targetBody.rotation * SweepMath.GetCubePosition(_targetItem.gridPosition, TargetType.Player);
	}

	struct ConeCandidate
	{
		public Vector3 Direction;
		public float Dot;

		public ConeCandidate(Vector3 direction, float dot)
		{
			Direction = direction;
			Dot = dot;
		}
	}

	int _ownerId;
	ItemCategory _itemCategory;
	int _machineId;
	bool _isActive;
	/// <summary>
	/// 0 is no lock, 1 and 2 a lock in progress, 3 a full lock.
	/// </summary>
	private int _lockStage;
	int _targetPlayerId;
	/// <summary>
	/// -1 marks no target machine.
	/// </summary>
	int _targetMachineId = -1;
	EquipmentItem _targetItem;
	Rigidbody _targetBody;
	float _maxRange;             //Max lock on range
	float _lockTime;             //Time it takes to lock on target
	float _changeLockTime;       //Time until new target is acquired
	float _fullLockReleaseTime;  //Time a full lock is held after losing the target

	bool _isLooseLock;
	bool _notifyTargetOfLock;    //Send lock on packets
	float _lockOnConeDot;        //Dot for lock on cone

	bool _isLocking;

	float _nextLockStepTime;
	float _fullLockReleaseEnd;

	/// <summary>
	/// Machine being timed for a switch while _isChangingTarget is set, completing at
	/// _changeTargetTime.
	/// </summary>
	int _pendingTargetId;
	bool _isChangingTarget;
	float _changeTargetTime;
	Dictionary<int, LockOnTargetNode> _lockOnNodes;
	SendLockOnCommand _lockOnCommand;
	IItemDescriptor _selectedItem;

	ShieldSweepCollector.SweepRequest _sweepRequest = new ShieldSweepCollector.SweepRequest();
	/// <summary>
	/// Taken once at creation from the screen size at that moment.
	/// </summary>
	Vector3 _screenCenter = new Vector3(Screen.width * .5f, Screen.height * .5f, 0f);
	Dictionary<IItemDescriptor, List<LockOnTargetNode>> _nodesByItem = new Dictionary<IItemDescriptor, List<LockOnTargetNode>>(24);
	FasterList<ConeCandidate> _coneCandidates = new FasterList<ConeCandidate>(12);
	LockOnStateObservable _lockOnObservable;
	HealthChangedObserver _itemSelectedObservable;
	MachineDestroyedObserver _itemDeselectedObservable;

	EntityLookup _entityLookup;
	PlayerIdRegistry _targetMapper;
	ITargetLookup _targetFilter;
	LockOnMarker _lockOnPresenter;
	CommandBuilder _commandFactory;
	ItemRegistry _itemEvents;
	LockOnResourceLoader _resourceLoader;
	ITeamInfo _machineLookup;
	SessionState _targetValidator;
	RigidbodyRegistry _bodyLookup;
	GameEventRegistry _simulationEvents;
	ModuleActionEvent _moduleActionEvents;
}
