using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves each player's shields toward their target, opens them on arrival, then shrinks and hides
/// them over their lifetime.
/// </summary>
sealed class WeaponShieldEngine : INodeEngine<INode>, INodesEngine, IWaitForFrameworkInitialization, ITickable
{
    /// <summary>
    /// Shields grouped by owning player ID.
    /// </summary>
    Dictionary<int, FasterList<MatchEvents>> shieldsDictionary = new Dictionary<int, FasterList<MatchEvents>>();
    FasterList<ModuleItem> _shieldsOnPlayer = new FasterList<ModuleItem>();

    /// <summary>
    /// Shields that are open and counting down to being hidden.
    /// </summary>
    FasterList<MatchEvents> SHIELD_DISABLING = new FasterList<MatchEvents>();
    FasterList<MatchEvents> _toRemove = new FasterList<MatchEvents>();

    [Inject] internal ITargetLookup TargetLookup { private get; set; }
    [Inject] internal NetworkEventSender NetworkEventSender { private get; set; }

    [Inject] internal IServiceRequestFactory ServiceFactory { private get; set; }

    WeaponStatsData _shieldStatsData;

    public void OnFrameworkInitialized()
    {
        LoadShieldData().Execute();
    }

    public void Tick(float seconds)
    {
        foreach (FasterList<MatchEvents> shieldNodeList in shieldsDictionary.Values)
        {
            for (int i = 0; i < shieldNodeList.Count; i++)
            {
                MatchEvents node = shieldNodeList[i];
                if (!node.hasBeenRemoved())
                {
                    if (node.available())
                    {
                        Vector3 currentPos = node.GetPosition();
                        Vector3 goalPos = node.targetPos();
                        // Within 0.1 units (squared 0.01) the shield counts as arrived and opens.
                        if (Vector3.SqrMagnitude(goalPos - currentPos) > 0.01f)
                        {
                            // 60 units per second, frame-rate independent.
                            Vector3 pos = Vector3.MoveTowards(node.GetPosition(), node.targetPos(), 60 * Time.deltaTime);
                            node.SetPosition(pos);
                        }
                        else
                        {
                            OpenShield(node);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < SHIELD_DISABLING.Count; i++)
        {
            MatchEvents node = SHIELD_DISABLING[i];
            float endTime = node.GetEndTime();
            float startTime = node.GetStartTime();
            float animationLimit = node.GetAnimationDurationLimit();

            // Nothing changes until the animation limit has passed since opening.
            if (Time.realtimeSinceStartup - startTime >= animationLimit)
            {
                // Fraction of the remaining time elapsed, e.g. start 0, limit 1, end 5, now 3
                // gives (3-0-1)/(5-1) = 0.5.
                float time = (Time.realtimeSinceStartup - startTime - animationLimit) / (endTime - animationLimit);

                // Lerp clamps the fraction to 0..1, so late frames never overshoot.
                float factor = Mathf.Lerp(0, 1, time);
                node.SetShieldDepth(factor);

                node.SetShieldScale(factor);
            }

            if (Time.realtimeSinceStartup - startTime >= endTime)
            {
                // Removal is deferred so the list is not changed while being iterated.
                _toRemove.Add(node);
            }
        }
        foreach (MatchEvents node in _toRemove)
        {
            node.SetVisible(false);
            node.SetShieldDepth(0);
            node.SetShieldScale(0);

            SHIELD_DISABLING.Remove(node);
        }
        _toRemove.Clear();
    }

    public void ForceShieldRotation(int playerID, int slotIndex, Quaternion rotation)
    {
        // Throws if the player has no shields registered.
        FasterList<MatchEvents> shieldNodeList = shieldsDictionary[playerID];
        for (int i = 0; i < shieldNodeList.Count; i++)
        {
            MatchEvents node = shieldNodeList[i];
            if (node.available() && node.GetSlotIndex() == slotIndex)
            {
                OpenShield(node);
                node.SetRotation(rotation);
                // Only the first available shield in the slot is opened.
                break;
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof (BattleNode),
            typeof (CloakModuleNode)
        };
    }

    public void Add(INode node)
    {
        if (node is BattleNode)
        {
            MatchEvents shieldNode = (node as BattleNode).shield;

            // Stats may not have arrived yet; LoadShieldData applies the lifetime to every shield
            // when they do.
            if (_shieldStatsData != null)
            {
                shieldNode.SetShieldLifetime(_shieldStatsData.shieldLifetime);
            }

            int playerID = shieldNode.GetPlayerID();
            FasterList<MatchEvents> shieldNodeList;
            if (shieldsDictionary.TryGetValue(playerID, out shieldNodeList))
            {
                shieldNodeList.Add(shieldNode);
            }
            else
            {
                // First shield for this player creates the list.
                shieldsDictionary[playerID] = new FasterList<MatchEvents>();
                shieldsDictionary[playerID].Add(shieldNode);
            }
        }
        else if (node is CloakModuleNode)
        {
            ModuleItem module = (node as CloakModuleNode).module;

            // Only shield modules are tracked and listened to; other cloak module items are
            // ignored.
            if (module.GetCategory() == ItemCategory.ShieldModule)
            {
                _shieldsOnPlayer.Add(module);
                module.AddUsedListener(HandlingShieldUse);
            }
        }
    }

    public void Remove(INode node)
    {
        if (node is BattleNode)
        {
            MatchEvents shieldNode = (node as BattleNode).shield;

            int playerID = shieldNode.GetPlayerID();
            FasterList<MatchEvents> shieldNodeList;
            if (shieldsDictionary.TryGetValue(playerID, out shieldNodeList))
            {
                shieldNodeList.Remove(shieldNode);
            }
        }
        else if (node is CloakModuleNode)
        {
            ModuleItem module = (node as CloakModuleNode).module;

            if (module.GetCategory() == ItemCategory.ShieldModule)
            {
                _shieldsOnPlayer.Remove(module);
                module.RemoveUsedListener(HandlingShieldUse);
            }
        }
    }

    /// <summary>
    /// Marks the shield unavailable so Tick and input will not open it again, and starts its
    /// countdown from now.
    /// </summary>
    void OpenShield(MatchEvents node)
    {
        node.SetShieldAsUnavailable(true);
        node.SetNodeAsVisible(true);
        node.SetStartTime(Time.realtimeSinceStartup);
        node.SetPlayState(true);
        node.SetVisible(true);

        node.SetInteractableState(false);
        SHIELD_DISABLING.Add(node);
    }

    /// <summary>
    /// Opens every available local shield in the pressed HUD slot and broadcasts each opening with
    /// its rotation.
    /// </summary>
    void HandlingShieldUse(ItemCategory category, int hudModuleIndex)
    {
        int localID = TargetLookup.GetLocalTargetId();
        if (CanHandleShield(category, hudModuleIndex, localID))
        {
            FasterList<MatchEvents> shieldNodeList = shieldsDictionary[localID];
            for (int i = 0; i < shieldNodeList.Count; i++)
            {
                MatchEvents node = shieldNodeList[i];
                if (node.available() && node.GetSlotIndex() == hudModuleIndex)
                {
                    OpenShield(node);
                    OpenShieldEventData e = new OpenShieldEventData(localID, hudModuleIndex, node.GetRotation());
                    NetworkEventSender.SendTypedCommand(NetworkEvents.NetworkEvent.BroadcastOpenShield, e);
                }
            }
        }
    }

    bool CanHandleShield(ItemCategory category, int hudModuleIndex, int playerID)
    {
        // Checks the index before reading the module so an out-of-range slot returns false instead
        // of throwing.
        return _shieldsOnPlayer.Count > hudModuleIndex &&
            category == ItemCategory.ShieldModule && _shieldsOnPlayer[hudModuleIndex].IsUsable() &&
            shieldsDictionary.ContainsKey(playerID) &&
            shieldsDictionary[playerID].Count > 0;
    }

    WeaponStatsRequest LoadShieldData()
    {
        var request = ServiceFactory.Create<WeaponStatsRequest>();
        request.SetAnswer(new ServiceAnswer<Dictionary<int, WeaponStatsData>>(
            (weaponData) => // Get the shield data
            {
                // Only the medium shield module entry is used; a missing key throws inside the
                // callback.
                _shieldStatsData = weaponData[ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium)];

                foreach (FasterList<MatchEvents> shieldNodeList in shieldsDictionary.Values)
                {
                    for (int i = 0; i < shieldNodeList.Count; i++)
                    {
                        MatchEvents node = shieldNodeList[i];
                        node.SetShieldLifetime(_shieldStatsData.shieldLifetime);
                    }
                }
            }, (errorBehaviour) =>
            {
                if (errorBehaviour.exceptionThrown != null)
                {
                    Debug.LogException(errorBehaviour.exceptionThrown);
                }
                else
                {
                    Debug.LogException(new Exception("Unknown service error"));
                }
                // A failed request logs the exception and shows the standard error window.
                ErrorWindow.ShowStandardErrorWindow(errorBehaviour);
            }));
        return request;
    }
}
