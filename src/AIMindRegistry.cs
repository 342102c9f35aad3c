/*
 * Tracks the AI minds and path controllers in play, creates minds with their removal timers, and
 * picks path nodes for them. Kill events from the injected event bus queue the matching mind, and
 * a reusable task removes the queued minds one frame later. Every removal goes through
 * RemoveAIMind, which despawns a mind's controller only while the mind is still registered. Path
 * picking reads each registered mind's next node, so both lists together decide which paths count
 * as free. The static helpers only walk the transform hierarchy and use no instance state.
 */
using Common;
using Lobby;
using Simulation;
using Simulation.Hardpoints;
using Simulation.SinglePlayer;
using Simulation.SinglePlayer.AIState;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.ServiceLayer;
using Svelto.Context;
using Svelto.ES.Legacy;

sealed class AIMindRegistry : EngineBase, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Minds currently registered. CreateAIMind does not add to this list, so callers register a
    /// new mind with AddAIMind.
    /// </summary>
    List<AIMind> _aIMind = new List<AIMind>();

    List<PathController> _pathControllers = new List<PathController>();
    ITaskRoutine             _destroyTimers;
    /// <summary>
    /// Minds waiting for the deferred removal in onTimerDestroy. Kill events fill it, and it is
    /// emptied after each run.
    /// </summary>
    FasterList<AIMind>       _tobeDestroyedAIMind = new FasterList<AIMind>(5);

    /// <summary>
    /// Registers the kill listener and allocates the removal task once dependencies are set, so
    /// _destroyTimers stays null until then.
    /// </summary>
    void EngineBase.OnDependenciesInjected()
    {
        EventBus.AddObjectKilledListener(onObjectKilled);
        _destroyTimers = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(onTimerDestroy);
    }

    /// <summary>
    /// Unregisters the kill listener so the bus no longer calls into this registry after the
    /// framework is torn down.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.RemoveObjectKilledListener(onObjectKilled);
    }

    [Inject] public IMonoBehaviourFactory BehaviourFactory { private get; set; }
    [Inject] public CommandBuilder        ObjectBuilder    { private get; set; }
    [Inject] public PlayerIdRegistry      PlayerIdRegistry { private get; set; }
    [Inject] public ConnectionManager     AIIndexPool      { private get; set; }
    [Inject] public ITargetLookup         TargetQuery      { private get; set; }
    [Inject] public GameEventRegistry     EventBus         { private get; set; }

    /// <summary>
    /// Only player-type kills are handled. A mind that is found is queued rather than removed at
    /// once, and the task is started so the queue is drained later.
    /// </summary>
    void onObjectKilled(int objType, int occupierIndex)
    {
        if (TargetQuery.isType(TargetType.Player, objType))
        {
            AIMind mind = getAIMind(objType);
            if (mind != null)
            {
                _tobeDestroyedAIMind.Add(mind);
                _destroyTimers.Start();
            }
        }
    }

    /// <summary>
    /// Task body started by onObjectKilled: it waits one frame, removes every queued mind, then
    /// clears the queue, so kills that arrive before it runs are handled in one batch.
    /// </summary>
    IEnumerator onTimerDestroy()
    {
        // Skipping a frame keeps the despawn out of the kill event's own dispatch.
        yield return null;

        for (int i = 0; i < _tobeDestroyedAIMind.Count; i++)
        {
            RemoveAIMind(_tobeDestroyedAIMind[i]);
        }

        _tobeDestroyedAIMind.Clear();
    }

    #region AI Mind
    public int GetAIMindCount()
    {
        return _aIMind.Count;
    }

    /// <summary>
    /// Unpacks the speed, turning, size and shooting settings from the data record and passes them
    /// to the private overload.
    /// </summary>
    public AIMind CreateAIMind(GameObject aiMindPrefab, FasterList<Transform> entryNodes,SingletonData.AIMindData data,float respawnAfterDelay, float respawnAfterStuck, float respawnDistance)
    {
        return CreateAIMind(aiMindPrefab,entryNodes, data.maxSpeed, data.maxTurningSpeed, data.largeMachine, data.shootingInfo, respawnAfterDelay, respawnAfterStuck, respawnDistance);
    }
    
    /// <summary>
    /// Runs the match command for the mind's index, then removes and despawns the mind, and last
    /// returns its index to AIIndexPool.
    /// </summary>
    public void ReleaseAIMind(AIMind _mind)
    {
        PrepareMatchCommand cmd = ObjectBuilder.Build<PrepareMatchCommand>();
        cmd.Inject(_mind.aiIndex);
        cmd.Execute();

        RemoveAIMind(_mind);
        AIIndexPool.ReleaseSlot(_mind.aiIndex);
    }

    public void AddAIMind(AIMind _mind)
    {
        _aIMind.Add(_mind);
    }

    /// <summary>
    /// The Contains check turns repeat calls into a no-op, so a mind that is both released and
    /// killed is despawned only once.
    /// </summary>
    public void RemoveAIMind(AIMind _mind)
    {
        if (_aIMind.Contains(_mind))
        {
            _aIMind.Remove(_mind);

            DespawnAIControllerCommand cmdDespawnAIController = ObjectBuilder.Build<DespawnAIControllerCommand>();
            cmdDespawnAIController.Inject(_mind.aiIndex).Execute();
        }
    }

    /// <summary>
    /// Linear scan over the registered minds; returns true if any of them has the given aiIndex.
    /// </summary>
    public bool ContainsAIIndex(int mindIndex)
    {
        for (int i = 0; i < _aIMind.Count; i++)
        {
            AIMind inst = _aIMind[i];
            if (inst.aiIndex == mindIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first registered mind with the given aiIndex, or null when none matches.
    /// </summary>
    AIMind getAIMind(int mindIndex)
    {
        foreach (AIMind aiMind in _aIMind)
        {
            if (aiMind.aiIndex == mindIndex)
            {
                return aiMind;
            }
        }
        return null;
    }
    #endregion
    #region Path Controller
    public void AddPathController(PathController _pathController)
    {
        _pathControllers.Add(_pathController);
    }

    /// <summary>
    /// Starts from a copy of all path controllers, drops those an AI is already heading to, then
    /// drops those whose size flag differs from isLargePath, and returns a random node of a random
    /// survivor. For example, with four controllers, one already targeted and one of the wrong
    /// size, two remain. Returns null when no controller survives.
    /// </summary>
    public PathNode PickRandomPathNode(bool isLargePath)
    {
        // Filtering works on a fresh copy, so it never changes _pathControllers.
        List<PathController> freePaths = new List<PathController>();
        freePaths.AddRange(_pathControllers);
        PathController pathController;
        int randomPathIndex;

        // Remove any path controllers that already have an AI headed towards.
        for (int i = 0; i < _aIMind.Count; i++)
        {
            AIMind aiMind = _aIMind[i];
            // A mind with no next node, or whose node has no controller, frees no path.
            if (aiMind != null && aiMind.nextPathNode != null)
            {
                PathController nextPathController = aiMind.nextPathNode.Controller;
                if (nextPathController != null && freePaths.Contains(nextPathController))
                {
                    freePaths.Remove(nextPathController);
                }
            }
        }

        // Remove any paths that don't have the right size for the machine.
        for (int i = 0; i < _pathControllers.Count; i++)
        {
            PathController _pathController = _pathControllers[i];
            if (isLargePath != _pathController.IsLargePath && freePaths.Contains(_pathController))
            {
                freePaths.Remove(_pathController);
            }
        }

        // Unity's integer Random.Range excludes its upper bound, so with two survivors
        // Random.Range(0, 2) picks index 0 or 1.
        if (freePaths.Count > 0)
        {
            // Choose a random path.
            randomPathIndex = Random.Range(0, freePaths.Count);
            pathController = freePaths[randomPathIndex];
            // Select a node from the data.
            int randomPathDataIndex = Random.Range(0, pathController.nodes.Length);
            return pathController.nodes[randomPathDataIndex];
            
        }
        else
        {
            // There were no free path nodes.
            return null;
        }
    }
    #endregion
    #region Hierarchy
    public static bool HasAIMindAncestor(Transform playerTransform)
    {
        return FindAIMindAncestor(playerTransform) != null;
    }

    /// <summary>
    /// Walks up from the given transform, itself included, and returns the first one that carries
    /// an AIMind component. A null start, or no match up to the root, returns null.
    /// </summary>
    public static Transform FindAIMindAncestor(Transform playerTransform)
    {
        while(playerTransform != null)
        {
            if (playerTransform.GetComponent<AIMind>() != null)
            {
                return playerTransform;
            }
            playerTransform = playerTransform.parent;
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Adds an AIMind and a RemoveAIAfterDelay component to the given GameObject through the
    /// behaviour factory and copies the settings into both. The timer gets the same lifetime, stuck
    /// and distance values, plus a reference to the mind. The public overload passes its
    /// respawnAfterDelay here as totalLifeTime.
    /// </summary>
    AIMind CreateAIMind(GameObject aimind, FasterList<Transform> nodes, float maxSpeed, float maxTurningSpeed, bool largeMachine, AIShootingInfo shootingInfo, float totalLifeTime, float respawnAfterStuck, float respawnDistance)
    {
        AIMind mind = BehaviourFactory.Build<AIMind>(() => aimind.AddComponent<AIMind>());
        mind.Initialise(nodes);
        mind.maxSpeed = maxSpeed;
        mind.maxTurningSpeed = maxTurningSpeed;
        mind.largeMachine = largeMachine;
        mind.totalLifeTime = totalLifeTime;
        mind.respawnAfterStuck = respawnAfterStuck;
        mind.respawnDistance = respawnDistance;
        mind.shootingInfo = shootingInfo;
        RemoveAIAfterDelay removeTimer = BehaviourFactory.Build<RemoveAIAfterDelay>(() => aimind.AddComponent<RemoveAIAfterDelay>());
        removeTimer.totalLifeTime = totalLifeTime;
        removeTimer.respawnAfterStuck = respawnAfterStuck;
        removeTimer.respawnDistance = respawnDistance;
        removeTimer.mind = mind;

        return mind;
    }
}
