using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Keeps the local cloak in step with the server and with the other players' cloak modules. It
/// swaps materials through the timer service and keeps local nano, aeroflak and lock-on weapons off
/// cloaked players.
/// </summary>
sealed class CloakEngine: INodeEngine<INode>, INodesEngine, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    /// <summary>
    /// True while the local player's machine is cloaked.
    /// </summary>
    bool m_Cloaked;

    /// <summary>
    /// Index of the local cloak module that is currently in use.
    /// </summary>
    int m_ModuleId;

    /// <summary>
    /// A dictionary that maps player indices to the cloak modules of the other players.
    /// </summary>
    Dictionary<int, CloakModuleNode> m_PlayerIdToSlotDictionary = new Dictionary<int, CloakModuleNode>();

    /// <summary>
    /// Gets and holds the module statistics from the statistics service.
    /// </summary>
    WeaponStatsData m_Statistics;

    /// <summary>
    /// Actions that apply the invisibility material to the local machine and to the machines
    /// of the other players.
    /// </summary>
    Action<Material, int> m_LocalInvisibleAction;
    Action<Material, int> m_RemoteInvisibleAction;

    /// <summary>
    /// A list that keeps track of the local cloak modules.
    /// </summary>
    List<CloakModuleNode> m_CloakSlotList = new List<CloakModuleNode>();

    /// <summary>
    /// A list that keeps track of the nano nodes.
    /// </summary>
    List<Simulation.CloakNanoNode> m_CloakNanoNodeList = new List<Simulation.CloakNanoNode>();

    /// <summary>
    /// A list that keeps track of the aeroflak nodes.
    /// </summary>
    List<Simulation.CloakAeroflakNode> m_CloakAeroflakNodeList = new List<Simulation.CloakAeroflakNode>();

    /// <summary>
    /// A list that keeps track of the lock on target nodes.
    /// </summary>
    List<Simulation.CloakLockOnTargetNode> m_CloakLockOnTargetNodeList = new List<Simulation.CloakLockOnTargetNode>();

    /// <summary>
    /// A message to notify the server of the cloaking state changed.
    /// </summary>
    ByteValueMessage m_MachineCloakedStateChangedMessage = new ByteValueMessage();

    /// <summary>
    /// Message to notify other engines of the change in cloaking state.
    /// </summary>
    Simulation.CloakStateInfo m_CloakStateInfo = new Simulation.CloakStateInfo();

    /// <summary>
    /// Sends the network events.
    /// </summary>
    NetworkEventSender m_NetworkSender;

    /// <summary>
    /// Representation of the player session for the game.
    /// </summary>
    ITargetLookup m_PlayerSession;

    /// <summary>
    /// Maps player ids to player indices.
    /// </summary>
    PlayerIdRegistry m_PlayerIdMapper;

    /// <summary>
    /// Events raised by the simulation.
    /// </summary>
    GameEventRegistry m_SimulationEvents;

    /// <summary>
    /// Used to manage requesting service requests.
    /// </summary>
    IServiceRequestFactory m_ServiceRequestFactory;

    /// <summary>
    /// Service for delaying the fade.
    /// </summary>
    MaterialTimerService m_TimerService;

    /// <summary>
    /// Dispatches the cloak state to the other engines.
    /// </summary>
    CloakStateBroadcaster m_CloakStateDispatch;

    /// <summary>
    /// Raised when a player activates a cloak module.
    /// </summary>
    ModuleActionEvent m_ModuleActionEvents;

    /// <summary>
    /// Raised when a player respawns.
    /// </summary>
    PlayerRespawnEvent m_PlayerRespawnEvents;

    /// <summary>
    /// Reference to the weapon fired observer. Used to automatically decloak the object when
    /// it fires a weapon.
    /// </summary>
    Simulation.WeaponFiredObserver m_WeaponFiredObserver;

    [Inject]
    internal ITargetLookup LocalPlayer
    {
        private get { return m_PlayerSession; }
        set { m_PlayerSession = value; }
    }

    [Inject]
    internal PlayerIdRegistry PlayerIdMapper
    {
        private get { return m_PlayerIdMapper; }
        set { m_PlayerIdMapper = value; }
    }

    [Inject]
    internal GameEventRegistry SimulationEvents
    {
        private get { return m_SimulationEvents; }
        set { m_SimulationEvents = value; }
    }

    [Inject]
    internal NetworkEventSender NetworkSender
    {
        private get { return m_NetworkSender; }
        set { m_NetworkSender = value; }
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get { return m_ServiceRequestFactory; }
        set { m_ServiceRequestFactory = value; }
    }

    [Inject]
    internal MaterialTimerService TimedVisibility
    {
        private get { return m_TimerService; }
        set { m_TimerService = value; }
    }

    [Inject]
    internal CloakStateBroadcaster CloakStateDispatch
    {
        private get { return m_CloakStateDispatch; }
        set { m_CloakStateDispatch = value; }
    }

    [Inject]
    internal ModuleActionEvent ModuleActionEvents
    {
        private get { return m_ModuleActionEvents; }
        set { m_ModuleActionEvents = value; }
    }

    [Inject]
    internal PlayerRespawnEvent PlayerRespawnEvents
    {
        private get { return m_PlayerRespawnEvents; }
        set { m_PlayerRespawnEvents = value; }
    }

    [Inject]
    internal Simulation.WeaponFiredObserver WeaponFiredEvents
    {
        private get { return m_WeaponFiredObserver; }
        set { m_WeaponFiredObserver = value; }
    }

    /// <summary>
    /// Called when all engines that are registered are ready and are accepting nodes.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Both delegates are cached once here, so the timer service receives the same instance on
        // every cloak instead of a fresh allocation.
        m_LocalInvisibleAction = BecomeInvisible;
        m_RemoteInvisibleAction = BecomeInvisibleRemote;
        // This is paired with the unsubscribe in OnFrameworkDestroyed, and both calls must pass
        // the same method group.
        SimulationEvents.AddPlayersEventListener(OnPlayerEvent);

        // The fired value is ignored, so firing any weapon decloaks the local machine.
        WeaponFiredEvents.AddAction((float value) =>
            {
                Decloak();
            });
        ModuleActionEvents.AddAction(BeginCloak);
        PlayerRespawnEvents.AddAction(OnPlayerRespawned);
        
        // m_Statistics stays default until this request answers, so cloak durations and mana cost
        // read defaults if a cloak starts before then.
        GetStatistics();
    }

    /// <summary>
    /// Called when the framework is being destroyed.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        SimulationEvents.RemovePlayersEventListener(OnPlayerEvent);
    }

    Type[] INodesEngine.AcceptedNodes()
    {
        return new Type[]
        {
            typeof(CloakModuleNode), typeof(Simulation.PowerBarNode),
            typeof(Simulation.CloakNanoNode), typeof(Simulation.CloakAeroflakNode),
            typeof(Simulation.CloakLockOnTargetNode)
        };
    }

    void INodeEngine<INode>.Add(INode node)
    {
        var slot = node as CloakModuleNode;
        if (slot != null)
        {
            ModuleItem module = slot.module;
            int ownerId = slot.owner.ownerId;
            // Only the first branch checks the item category, so modules of other categories fall
            // through without being tracked.
            if (module.GetCategory() == ItemCategory.CloakModule)
            {
                //get our own cloak module and listen to its activation and to the mana running out
                if (ownerId == LocalPlayer.GetLocalTargetId())
                {
                    // The index in this list is the moduleSlotId that ToggleCloak and m_ModuleId
                    // use, so the order of Add calls fixes the slot numbering.
                    m_CloakSlotList.Add(slot);

                    module.AddUsedListener(ToggleCloak);

                    slot.manaDrain.manaDrained.observers += OnManaDrained; 
                }
                else //get other players cloak modules and add them to our dictionary (for synch purpose)
                {
                    // The dictionary is keyed by the mapped index and not the raw owner id,
                    // because BeginCloak and OnPlayerRespawned look it up after the same mapping.
                    // A repeated add for the same player replaces the earlier slot.
                    int playerId = PlayerIdMapper.CalculateSoldierId(TargetType.Player, ownerId);
                    m_PlayerIdToSlotDictionary[playerId] = slot;
                }
            }
        }
        else
        {
            var nanoNode = node as Simulation.CloakNanoNode;
            if (nanoNode != null)
            {
                // Only weapons owned by the local player are tracked, because the exclusion lists
                // only matter for shots this client resolves.
                if (nanoNode.weaponOwnerComponent.weaponOwnedByMe)
                {
                    m_CloakNanoNodeList.Add(nanoNode);
                }
            }
            else
            {
                var aeroflakNode = node as Simulation.CloakAeroflakNode;
                if (aeroflakNode != null)
                {
                    // Aeroflak nodes are tracked whatever their owner, unlike the nano and lock-on
                    // nodes.
                    m_CloakAeroflakNodeList.Add(aeroflakNode);
                }
                else
                {
                    var lockOnNode = node as Simulation.CloakLockOnTargetNode;
                    if (lockOnNode != null)
                    {
                        if (lockOnNode.weaponOwnerComponent.weaponOwnedByMe)
                        {
                            m_CloakLockOnTargetNodeList.Add(lockOnNode);
                        }
                    }
                }
            }
        }
    }

    void INodeEngine<INode>.Remove(INode node)
    {
        var asNode = node as CloakModuleNode;
        if (asNode != null)
        {
            int ownerId = asNode.owner.ownerId;
            ModuleItem module = asNode.module;

            //remove our own cloak module from the list on disconnect
            if (module.GetCategory() == ItemCategory.CloakModule &&
                ownerId == LocalPlayer.GetLocalTargetId())
            {
                m_CloakSlotList.Remove(asNode);

                // This unhooks the same ToggleCloak method group that Add registered, so the
                // module stops driving this engine.
                module.RemoveUsedListener(ToggleCloak);

                asNode.manaDrain.manaDrained.observers -= OnManaDrained;
            }
        }
        else
        {
            var nanoNode = node as Simulation.CloakNanoNode;
            if (nanoNode != null)
            {
                if (nanoNode.weaponOwnerComponent.weaponOwnedByMe)
                {
                    m_CloakNanoNodeList.Remove(nanoNode);
                }
            }
            else
            {
                var aeroflakNode = node as Simulation.CloakAeroflakNode;
                if (aeroflakNode != null)
                {
                    m_CloakAeroflakNodeList.Remove(aeroflakNode);
                }
                else
                {
                    var lockOnNode = node as Simulation.CloakLockOnTargetNode;
                    if (lockOnNode != null)
                    {
                        if (lockOnNode.weaponOwnerComponent.weaponOwnedByMe)
                        {
                            m_CloakLockOnTargetNodeList.Remove(lockOnNode);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decloaks the local machine when the local player takes part in the event.
    /// </summary>
    void OnPlayerEvent(int firstPlayerId, int secondPlayerId)
    {
        // Either participant being the local player is enough to force a decloak.
        if (LocalPlayer.IsLocalTarget(TargetType.Player, firstPlayerId) ||
            LocalPlayer.IsLocalTarget(TargetType.Player, secondPlayerId))
        {
            Decloak();
        }
    }

    /// <summary>
    /// Cloaks the machine of another player and keeps the local weapons from affecting it.
    /// </summary>
    public void BeginCloak(int playerId)
    {
        // BeginCloak receives a player id and maps it to an index. Every list and dictionary below
        // is keyed by that index.
        int playerIndex = PlayerIdMapper.CalculateSoldierId(TargetType.Player, playerId);
        TimedVisibility.MakeInvisibleAfter(m_Statistics.toInvisibleDuration, playerIndex, m_RemoteInvisibleAction);

        // This throws KeyNotFoundException if the player's cloak module node was never added.
        ModuleItem module = m_PlayerIdToSlotDictionary[playerIndex].module;
        module.GetBadgeObject().SetActive(true);
        module.GetIconObject().SetActive(false);

        // Healing is blocked only when the player is an ally. Aeroflak and lock-on exclusions
        // apply unconditionally.
        if (LocalPlayer.IsAllyTarget(TargetType.Player, playerId) && m_CloakNanoNodeList.Count > 0)
        {
            for (int i = 0; i < m_CloakNanoNodeList.Count; i++)
            {
                // These are adds without a duplicate check, so a repeated BeginCloak for the same
                // player depends on the collection type to avoid double entries.
                m_CloakNanoNodeList[i].nanoCanHealComponent.playersCantBeHealed.Add(playerIndex);
            }
        }

        if (m_CloakAeroflakNodeList.Count > 0)
        {
            for (int i = 0; i < m_CloakAeroflakNodeList.Count; i++)
            {
                m_CloakAeroflakNodeList[i].aeroflakNoExplosionDataComponent.machinesExcludedFromExplosion.Add(playerIndex);
            }
        }

        if (m_CloakLockOnTargetNodeList.Count > 0)
        {
            for (int i = 0; i < m_CloakLockOnTargetNodeList.Count; i++)
            {
                m_CloakLockOnTargetNodeList[i].playersExcludedFromLockOn.playersExcludedFromLockOn.Add(playerIndex);
            }
        }
    }

    /// <summary>
    /// Makes a respawned player visible again and lets the local weapons affect it.
    /// </summary>
    void OnPlayerRespawned(int playerId)
    {
        int playerIndex = PlayerIdMapper.CalculateSoldierId(TargetType.Player, playerId);
        // This reverses BeginCloak step for step. The checks must stay the same so every index
        // that was added is also removed.
        TimedVisibility.RestoreMaterialsAfter(m_Statistics.toVisibleDuration, playerIndex);

        // Only a player whose cloak module was added has a badge to hide; the local player has
        // none here.
        CloakModuleNode slot;
        if (m_PlayerIdToSlotDictionary.TryGetValue(playerIndex, out slot))
        {
            ModuleItem module = slot.module;
            module.GetBadgeObject().SetActive(false);
            module.GetIconObject().SetActive(true);
        }

        // The ally condition has to match BeginCloak, or the player index would stay in
        // playersCantBeHealed.
        if (LocalPlayer.IsAllyTarget(TargetType.Player, playerId) && m_CloakNanoNodeList.Count > 0)
        {
            for (int i = 0; i < m_CloakNanoNodeList.Count; i++)
            {
                m_CloakNanoNodeList[i].nanoCanHealComponent.playersCantBeHealed.Remove(playerIndex);
            }
        }

        if (m_CloakAeroflakNodeList.Count > 0)
        {
            for (int i = 0; i < m_CloakAeroflakNodeList.Count; i++)
            {
                m_CloakAeroflakNodeList[i].aeroflakNoExplosionDataComponent.machinesExcludedFromExplosion.Remove(playerIndex);
            }
        }

        if (m_CloakLockOnTargetNodeList.Count > 0)
        {
            for (int i = 0; i < m_CloakLockOnTargetNodeList.Count; i++)
            {
                m_CloakLockOnTargetNodeList[i].playersExcludedFromLockOn.playersExcludedFromLockOn.Remove(playerIndex);
            }
        }
    }

    /// <summary>
    /// Uncloaks the local machine if it is cloaked and notifies the other engines.
    /// </summary>
    void Decloak()
    {
        // This is a no-op when already visible, so weapon fire, player events and mana drain only
        // send a visible broadcast once per cloak.
        if (m_Cloaked)
        {
            BecomeVisible();

            m_CloakStateInfo.visible = true;
            m_CloakStateInfo.moduleId = m_ModuleId;
            CloakStateDispatch.Dispatch(ref m_CloakStateInfo);
        }
    }

    /// <summary>
    /// Toggles the cloaked state of the local player when a cloak module is activated.
    /// </summary>
    void ToggleCloak(ItemCategory category, int moduleSlotId)
    {
        // moduleSlotId indexes m_CloakSlotList, so it must be below the number of local cloak
        // modules added.
        ModuleItem slot = m_CloakSlotList[moduleSlotId].module;
        // The module's state is read before the switch. A false result means it is inactive, so it
        // gets cloaked.
        if (slot.IsEquipped() == false)
        {
            // m_ModuleId is set first, so BecomeInvisible drives the module just activated.
            m_ModuleId = moduleSlotId;
            BecomeInvisible();
        }
        else
        {
            BecomeVisible();
        }
    }

    /// <summary>
    /// Make the machine cloaked and invisible.
    /// </summary>
    void BecomeInvisible()
    {
        //send the message to network
        m_MachineCloakedStateChangedMessage.SetByteValue(LocalPlayer.GetLocalTargetId());

        // The owner id goes into a byte message, so ids above 255 would be truncated by
        // SetByteValue if it narrows.
        NetworkSender.SendTypedCommand(NetworkEvents.NetworkEvent.BroadcastInvisible, m_MachineCloakedStateChangedMessage);

        // This is set before the dispatch below, because activateManaDraining receives m_Cloaked
        // by ref and reads true to start draining.
        m_Cloaked = true;

        int playerIndex = PlayerIdMapper.CalculateSoldierId(TargetType.Player, LocalPlayer.GetLocalTargetId());
        TimedVisibility.MakeInvisibleAfter(m_Statistics.toInvisibleDuration, playerIndex, m_LocalInvisibleAction);

        m_CloakSlotList[m_ModuleId].module.GetBadgeObject().SetActive(true);
        m_CloakSlotList[m_ModuleId].module.GetIconObject().SetActive(false);

        // The drain rate must be set before draining is activated.
        m_CloakSlotList[m_ModuleId].manaDrain.drainRate = m_Statistics.manaCost;
        m_CloakSlotList[m_ModuleId].manaDrain.activateManaDraining.Dispatch(ref m_Cloaked);

        m_CloakStateInfo.visible = false;
        m_CloakStateInfo.moduleId = m_ModuleId;
        CloakStateDispatch.Dispatch(ref m_CloakStateInfo);
    }

    /// <summary>
    /// This is the timer callback for the local machine. It ignores playerId and always uses the
    /// currently selected local module's asset.
    /// </summary>
    void BecomeInvisible(Material mat, int playerId)
    {
        Material asset = m_CloakSlotList[m_ModuleId].module.GetNormalMaterial();

        // The shader is swapped first so the properties copied next exist on the target material.
        mat.shader = asset.shader;

        CloneMaterial(mat, asset);
    } 

    /// <summary>
    /// This is the timer callback for remote machines. playerIndex must be a key that BeginCloak
    /// registered.
    /// </summary>
    void BecomeInvisibleRemote(Material mat, int playerIndex)
    {
        Material asset = m_PlayerIdToSlotDictionary[playerIndex].module.GetHighlightMaterial();

        mat.shader = asset.shader;

        CloneMaterial(mat, asset);
    }
    
    /// <summary>
    /// It copies a fixed set of texture, float and colour properties from the cloak asset onto the
    /// live material.
    /// </summary>
    static void CloneMaterial(Material mat, Material asset)
    {
        mat.SetTexture(StringLookup.Get(1839989760), asset.GetTexture(StringLookup.Get(1839989760)));
        mat.SetTexture(StringLookup.Get(1839989786), asset.GetTexture(StringLookup.Get(1839989786)));
        mat.SetFloat(StringLookup.Get(1839989802), asset.GetFloat(StringLookup.Get(1839989802)));
        mat.SetFloat(StringLookup.Get(1839989819), asset.GetFloat(StringLookup.Get(1839989819)));
        mat.SetFloat(StringLookup.Get(1839989841), asset.GetFloat(StringLookup.Get(1839989841)));
        mat.SetFloat(StringLookup.Get(1839989867), asset.GetFloat(StringLookup.Get(1839989867)));
        mat.SetFloat(StringLookup.Get(1839989891), asset.GetFloat(StringLookup.Get(1839989891)));
        mat.SetFloat(StringLookup.Get(1839989915), asset.GetFloat(StringLookup.Get(1839989915)));
        mat.SetColor(StringLookup.Get(1839989939), asset.GetColor(StringLookup.Get(1839989939)));
    }

    /// <summary>
    /// Make the machine uncloaked and visible.
    /// </summary>
    void BecomeVisible()
    {
        //send the message to server
        m_MachineCloakedStateChangedMessage.SetByteValue(LocalPlayer.GetLocalTargetId());

        NetworkSender.SendTypedCommand(NetworkEvents.NetworkEvent.BroadcastVisible, m_MachineCloakedStateChangedMessage);

        // The flag is cleared before dispatching, so activateManaDraining receives false and stops
        // draining.
        m_Cloaked = false;

        int playerIndex = PlayerIdMapper.CalculateSoldierId(TargetType.Player, LocalPlayer.GetLocalTargetId());
        TimedVisibility.RestoreMaterialsAfter(m_Statistics.toVisibleDuration, playerIndex);

        m_CloakSlotList[m_ModuleId].module.GetBadgeObject().SetActive(false);
        m_CloakSlotList[m_ModuleId].module.GetIconObject().SetActive(true);

        // Unlike BecomeInvisible, this path sends no CloakStateInfo. Decloak dispatches it,
        // but a toggle through ToggleCloak does not.
        m_CloakSlotList[m_ModuleId].manaDrain.activateManaDraining.Dispatch(ref m_Cloaked);
    }

    /// <summary>
    /// Decloak the machine when its mana runs out.
    /// </summary>
    void OnManaDrained(Simulation.IManaDrainComponent burnComponent, int playerId)
    {
        // Registered on manaDrained. It decloaks only if
        // currently cloaked.
        Decloak();
    }

    void GetStatistics()
    {
        var request = ServiceRequests.Create<WeaponStatsRequest>();
        
        request.SetAnswer(new ServiceAnswer<Dictionary<int, WeaponStatsData>>(response =>
        {
            // Only the medium cloak module entry is read. If that key is missing the lookup throws
            // inside the callback.
            m_Statistics = response [ItemDescriptorKey.GenerateKey(ItemCategory.CloakModule, ItemSize.Medium)];
        },
        error =>
        {
            if (error.exceptionThrown != null)
            {
                Debug.LogException(error.exceptionThrown);
            }
            else
            {
                Debug.LogException(new Exception(StringLookup.Get(1839989953)));
            }

            ErrorWindow.ShowStandardErrorWindow(error);
        }));

        request.Execute();
    }
}
