/*
 * Chooses which weapon of each machine fires next. Weapon nodes are grouped per machine by item
 * descriptor. Selecting an item copies that group into selectedWeapons, splits it into left and
 * right lists around the group's centre, and alternates between the sides. Health events take
 * weapons out of their group or put them back and rebuild the selection, while the weapon-ready
 * and fired observers advance to the next weapon and dispatch its id. Per-machine data lives in
 * MachineWeaponState keyed by machine id, and weapon nodes are also indexed by id so health and
 * fire events can find their machine.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

sealed class WeaponTargetingEngine : INodeEngine<INode>, INodesEngine, EngineBase, IWaitForFrameworkDestruction
{
    [Inject]
    internal EntityLookup EntityLookup { private get; set; }
    [Inject]
    internal ItemRegistry ItemRegistry { get; set; }

    WeaponReadyObserver _weaponReadyObserver;
    FiringObserver _firingObserver;
    /// <summary>
    /// Per-machine selection state, created by Add or by SelectItem for a machine that has no
    /// weapons yet; 24 and 200 are only initial capacities.
    /// </summary>
    Dictionary<int, MachineWeaponState> _machineStates = new Dictionary<int, MachineWeaponState>(24);
    /// <summary>
    /// Weapon nodes by node ID, filled in Add; health and fire events look weapons up here.
    /// </summary>
    Dictionary<int, NextWeaponToFireNode> _weaponNodes = new Dictionary<int, NextWeaponToFireNode>(200);

    public WeaponTargetingEngine(WeaponReadyObserver weaponReadyObserver, FiringObserver firingObserver)
    {
        _weaponReadyObserver = weaponReadyObserver;
        _firingObserver = firingObserver;
        // Observers are hooked in the constructor and released in OnFrameworkDestroyed.
        _weaponReadyObserver.AddAction(OnWeaponReady);
        _firingObserver.AddAction(OnWeaponFired);
    }

    void EngineBase.OnDependenciesInjected()
    {
        // Both selection and change events go through SelectItem, which rebuilds the machine's
        // firing order.
        ItemRegistry.AddWeaponSelectedListener(SelectItem);
        ItemRegistry.AddWeaponChangedListener(SelectItem);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ItemRegistry.RemoveWeaponSelectedListener(SelectItem);
        ItemRegistry.RemoveWeaponChangedListener(SelectItem);
        _weaponReadyObserver.RemoveAction(OnWeaponReady);
        _firingObserver.RemoveAction(OnWeaponFired);
    }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(NextWeaponToFireNode),
            typeof(HardwareHealthStatusNode)
        };
    }

    public void Add(INode node)
    {
        if (node is NextWeaponToFireNode)
        {
            var weaponNode = node as NextWeaponToFireNode;
            int machineId = weaponNode.ownerComponent.machineId;
            // Dictionary.Add throws if a node with the same ID is already registered.
            _weaponNodes.Add(weaponNode.ID, weaponNode);

            MachineWeaponState state;
            if (!_machineStates.TryGetValue(machineId, out state))
            {
                state = new MachineWeaponState();
                _machineStates[machineId] = state;
            }

            IItemDescriptor itemDescriptor = AddToItemGroup(weaponNode, state);

            // AI machines target the item of each weapon as it is added, so the item of the last
            // weapon added ends up selected.
            if (weaponNode.ownerComponent.ownedByAi)
                state.SetTargetItem(itemDescriptor);

            // Rebuilds the order when this weapon belongs to the targeted item, including a target
            // chosen before any weapon existed; a null target skips this.
            if (state.GetTargetItem() != null && state.GetTargetItem().Equals(itemDescriptor))
                SelectItem(machineId, state.GetTargetItem());
        }
        else if (node is HardwareHealthStatusNode)
        {
            var healthNode = node as HardwareHealthStatusNode;
            // Health events carry a weapon id that is looked up in _weaponNodes, so they act only
            // on weapons already added.
            healthNode.healthStatusComponent.weaponEnabled.observers += OnWeaponEnabled;
            healthNode.healthStatusComponent.weaponDestroyed.observers += OnWeaponDestroyed;
        }
    }

    /// <summary>
    /// Adds the node to its item's group, creating the group with room for 16 on first use, and
    /// returns the item descriptor; a duplicate ID in the group throws.
    /// </summary>
    static IItemDescriptor AddToItemGroup(NextWeaponToFireNode weaponNode, MachineWeaponState state)
    {
        IItemDescriptor itemDescriptor = weaponNode.itemDescriptorComponent.itemDescriptor;

        Dictionary<int, NextWeaponToFireNode> weapons;
        if (!state.weaponsByItem.TryGetValue(itemDescriptor, out weapons))
        {
            weapons = new Dictionary<int, NextWeaponToFireNode>(16);
            state.weaponsByItem[itemDescriptor] = weapons;
        }
        weapons.Add(weaponNode.ID, weaponNode);

        return itemDescriptor;
    }

    public void Remove(INode node)
    {
        if (node is NextWeaponToFireNode)
        {
            var weaponNode = node as NextWeaponToFireNode;
            int machineId = weaponNode.ownerComponent.machineId;
            if (_machineStates.ContainsKey(machineId))
            {
                MachineWeaponState state = _machineStates[machineId];
                IItemDescriptor itemDescriptor = weaponNode.itemDescriptorComponent.itemDescriptor;
                if (state.weaponsByItem.ContainsKey(itemDescriptor))
                {
                    // Removes the weapon from its item group and drops the group once it is empty;
                    // the side lists change only on the next SelectItem.
                    state.weaponsByItem[itemDescriptor].Remove(weaponNode.ID);
                    if (state.weaponsByItem[itemDescriptor].Count == 0)
                        state.weaponsByItem.Remove(itemDescriptor);
                }
            }
        }
        else if (node is HardwareHealthStatusNode)
        {
            var healthNode = node as HardwareHealthStatusNode;
            healthNode.healthStatusComponent.weaponEnabled.observers -= OnWeaponEnabled;
            healthNode.healthStatusComponent.weaponDestroyed.observers -= OnWeaponDestroyed;
        }
    }

    void OnWeaponEnabled(IWeaponHealthStatusComponent healthStatus, int weaponId)
    {
        NextWeaponToFireNode weaponNode;
        if (_weaponNodes.TryGetValue(weaponId, out weaponNode))
        {
            int machineId = weaponNode.ownerComponent.machineId;
            IItemDescriptor itemDescriptor = weaponNode.itemDescriptorComponent.itemDescriptor;
            MachineWeaponState state = _machineStates[machineId];
            // The group must still exist and must not already hold this weapon, since the indexer
            // and Dictionary.Add throw otherwise; this holds for a weapon taken out by
            // OnWeaponDestroyed.
            state.weaponsByItem[itemDescriptor].Add(weaponId, weaponNode);
            // Only the targeted item's order is rebuilt; changes to other groups take effect when
            // that item is selected.
            if (itemDescriptor.Equals(state.GetTargetItem()))
                SelectItem(machineId, itemDescriptor);
        }
    }

    void OnWeaponDestroyed(IWeaponHealthStatusComponent healthStatus, int weaponId)
    {
        NextWeaponToFireNode weaponNode;
        if (_weaponNodes.TryGetValue(weaponId, out weaponNode))
        {
            int machineId = weaponNode.ownerComponent.machineId;
            IItemDescriptor itemDescriptor = weaponNode.itemDescriptorComponent.itemDescriptor;
            MachineWeaponState state = _machineStates[machineId];
            // Taking the weapon out of its group keeps it out of the next rebuild.
            state.weaponsByItem[itemDescriptor].Remove(weaponId);
            if (itemDescriptor.Equals(state.GetTargetItem()))
                SelectItem(machineId, itemDescriptor);
        }
    }

    /// <summary>
    /// Rebuilds the firing order by copying the item's group into selectedWeapons, splitting it by
    /// side and picking the first weapon. For an unknown machine it only records the target, which
    /// Add later matches when that item's weapons arrive.
    /// </summary>
    void SelectItem(int machineId, IItemDescriptor itemDescriptor)
    {
        MachineWeaponState state;
        if (_machineStates.TryGetValue(machineId, out state))
        {
            state.SetTargetItem(itemDescriptor);
            state.selectedWeapons.Clear();
            if (state.weaponsByItem.ContainsKey(itemDescriptor))
            {
                foreach (var pair in state.weaponsByItem[itemDescriptor])
                    state.selectedWeapons.Add(pair.Value);
            }
            SplitWeaponsBySide(state, machineId);
            SelectNextWeapon(state);
        }
        else
        {
            state = new MachineWeaponState();
            state.SetTargetItem(itemDescriptor);
            _machineStates.Add(machineId, state);
        }
    }

    /// <summary>
    /// Called when the current weapon is ready: announces its shot, then moves on to the next
    /// weapon.
    /// </summary>
    void OnWeaponReady(int machineId)
    {
        MachineWeaponState state;
        if (_machineStates.TryGetValue(machineId, out state))
        {
            NotifyShotIsGoingToBeFired(state);
            SelectNextWeapon(state);
        }
    }

    static void NotifyShotIsGoingToBeFired(MachineWeaponState state)
    {
        NextWeaponToFireNode currentWeapon = state.GetCurrentWeapon();
        // Nothing is announced when no weapon is current or its alignment is paused.
        if (currentWeapon != null && !currentWeapon.alignmentRectifingComponent.isPaused)
        {
            int weaponId = currentWeapon.ID;
            currentWeapon.shootingComponent.shotIsGoingToBeFired.Dispatch(ref weaponId);
        }
    }

    void SelectNextWeapon(MachineWeaponState state)
    {
        FasterList<NextWeaponToFireNode> leftWeapons = state.leftWeapons;
        FasterList<NextWeaponToFireNode> rightWeapons = state.rightWeapons;

        // Indices wrap to 0 once they pass the end, including after a side has shrunk.
        if (state.GetLeftIndex() >= leftWeapons.Count)
            state.SetLeftIndex(0);
        if (state.GetRightIndex() >= rightWeapons.Count)
            state.SetRightIndex(0);

        // leftTurn records that the last pick came from the left, so the sides alternate; with
        // left A,B and right C the picks run A, C, B, C, A. An empty side is skipped, and with
        // both sides empty the current weapon stays as it was.
        if ((!state.IsLeftTurn() || rightWeapons.Count == 0) && leftWeapons.Count > 0)
        {
            int index = state.GetLeftIndex();
            state.SetLeftIndex(index + 1);
            state.SetCurrentWeapon(leftWeapons[index]);
            state.SetLeftTurn(true);
        }
        else if (rightWeapons.Count > 0)
        {
            int index = state.GetRightIndex();
            state.SetRightIndex(index + 1);
            state.SetCurrentWeapon(rightWeapons[index]);
            state.SetLeftTurn(false);
        }

        if (state.GetCurrentWeapon() != null)
        {
            int weaponId = state.GetCurrentWeapon().ID;
            // A ref argument must be a variable, so the id is copied into a local first.
            state.GetCurrentWeapon().fireOrderComponent.nextElegibleWeaponToFire.Dispatch(ref weaponId);
        }
    }

    void SplitWeaponsBySide(MachineWeaponState state, int machineId)
    {
        // Without a player entity for the machine nothing is reset, and the previous side lists
        // and current weapon remain.
        if (!EntityLookup.HasEntity(TargetType.Player, machineId))
            return;

        GameObject machine = EntityLookup.GetGameObject(TargetType.Player, machineId);

        Vector3 positionSum = Vector3.zero;
        int weaponCount = state.selectedWeapons.Count;
        for (int i = 0; i < weaponCount; i++)
            positionSum += state.selectedWeapons[i].cubePositionComponent.position;

        // The centre is the mean weapon position; with no weapons it stays at zero and both lists
        // are simply emptied.
        Vector3 centre = Vector3.zero;
        if (weaponCount > 0)
            centre = positionSum / weaponCount;

        state.SetCurrentWeapon(null);
        state.rightWeapons.Clear();
        state.leftWeapons.Clear();
        state.SetLeftIndex(0);
        state.SetRightIndex(0);
        state.SetLeftTurn(false);

        Vector3 right = machine.transform.right;
        Vector3 forward = machine.transform.forward;

        for (int i = 0; i < weaponCount; i++)
        {
            Vector3 offset = state.selectedWeapons[i].cubePositionComponent.position - centre;
            float sideDot = Vector3.Dot(offset, right);
            float forwardDot = Vector3.Dot(offset, forward);

            // The sign of the offset along the machine's right axis picks the side; a weapon
            // exactly on the centre plane goes right if it lies ahead of the centre, otherwise
            // left.
            if (sideDot > 0f)
                state.rightWeapons.Add(state.selectedWeapons[i]);
            else if (sideDot < 0f)
                state.leftWeapons.Add(state.selectedWeapons[i]);
            else if (forwardDot > 0f)
                state.rightWeapons.Add(state.selectedWeapons[i]);
            else
                state.leftWeapons.Add(state.selectedWeapons[i]);
        }

        int leftCount = state.leftWeapons.Count;
        int rightCount = state.rightWeapons.Count;
        // Balances the sides so they differ by at most one, moving weapons from the end of the
        // larger list; 4 left and 1 right becomes 3 and 2 after one move.
        if (Mathf.Abs(leftCount - rightCount) > 1)
        {
            FasterList<NextWeaponToFireNode> smallerSide = leftCount < rightCount ? state.leftWeapons : state.rightWeapons;
            FasterList<NextWeaponToFireNode> largerSide = leftCount > rightCount ? state.leftWeapons : state.rightWeapons;

            while (largerSide.Count > smallerSide.Count + 1)
            {
                int lastIndex = largerSide.Count - 1;
                smallerSide.Add(largerSide[lastIndex]);
                largerSide.UnorderredRemoveAt(lastIndex);
            }
        }
    }

    /// <summary>
    /// Firing also advances the machine to its next weapon, found through the fired weapon's owner.
    /// </summary>
    void OnWeaponFired(FiringInfo firingInfo)
    {
        NextWeaponToFireNode weaponNode;
        if (_weaponNodes.TryGetValue(firingInfo.weaponId, out weaponNode))
        {
            int machineId = weaponNode.ownerComponent.machineId;
            MachineWeaponState state;
            if (_machineStates.TryGetValue(machineId, out state))
                SelectNextWeapon(state);
        }
    }

    /// <summary>
    /// Selection state of one machine: weapon groups per item, the targeted item, its weapons split
    /// by side, and a cursor into each side.
    /// </summary>
    sealed class MachineWeaponState
    {
        IItemDescriptor _targetItem;
        /// <summary>
        /// Next index to use in each side list; it may point past the end until SelectNextWeapon
        /// wraps it.
        /// </summary>
        int _leftIndex;
        int _rightIndex;
        /// <summary>
        /// True when the last pick came from the left list.
        /// </summary>
        bool _leftTurn;
        NextWeaponToFireNode _currentWeapon;

        /// <summary>
        /// Copy of the targeted item's group, refilled on each SelectItem.
        /// </summary>
        public FasterList<NextWeaponToFireNode> selectedWeapons = new FasterList<NextWeaponToFireNode>(16);
        public Dictionary<IItemDescriptor, Dictionary<int, NextWeaponToFireNode>> weaponsByItem = new Dictionary<IItemDescriptor, Dictionary<int, NextWeaponToFireNode>>(5);
        public FasterList<NextWeaponToFireNode> leftWeapons = new FasterList<NextWeaponToFireNode>(8);
        public FasterList<NextWeaponToFireNode> rightWeapons = new FasterList<NextWeaponToFireNode>(8);

        public int GetLeftIndex()
        {
            return _leftIndex;
        }

        public void SetLeftIndex(int index)
        {
            _leftIndex = index;
        }

        public int GetRightIndex()
        {
            return _rightIndex;
        }

        public void SetRightIndex(int index)
        {
            _rightIndex = index;
        }

        public bool IsLeftTurn()
        {
            return _leftTurn;
        }

        public void SetLeftTurn(bool leftTurn)
        {
            _leftTurn = leftTurn;
        }

        public NextWeaponToFireNode GetCurrentWeapon()
        {
            return _currentWeapon;
        }

        public void SetCurrentWeapon(NextWeaponToFireNode weapon)
        {
            _currentWeapon = weapon;
        }

        public IItemDescriptor GetTargetItem()
        {
            return _targetItem;
        }

        public void SetTargetItem(IItemDescriptor item)
        {
            _targetItem = item;
        }
    }
}
