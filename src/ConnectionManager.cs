/*
 * Keeps a pool of player slots for a networked session and passes joins and leaves on to the save
 * and service layers. After injection it subscribes to network, scene and world-switch events. It
 * also opens a session whose callbacks assign slots, select records and report failures. Scene
 * readiness fills the free-slot pool and sends a startup request. Each slot release or remote
 * disconnect sends a service request counted in _pendingRequests. Failures end in ShowError, and a
 * world switch closes the session, waits for outstanding requests, then issues a reconnect request
 * and waits for its answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class ConnectionManager : EngineBase, IWaitForFrameworkDestruction
{
    [Inject]
    internal SaveService SaveService { get; set; }
    [Inject]
    internal ServiceFactoryHost RequestFactory { private get; set; }
    [Inject]
    internal GameEventRegistry NetworkEvents { private get; set; }
    [Inject]
    internal ITargetLookup EntityRegistry { private get; set; }
    [Inject]
    internal SceneEvents SceneEvents { private get; set; }
    [Inject]
    internal VisibilityUtility WorldEvents { private get; set; }
    [Inject]
    internal SessionFactory SessionFactory { private get; set; }
    [Inject]
    internal CommandBuilder CommandBuilder { private get; set; }
    [Inject]
    internal GuiController GuiController { private get; set; }
    [Inject]
    internal RecordService RecordService { private get; set; }

    /// <summary>
    /// Set only by OnDisconnected; makes a later world switch skip both the pending-request wait
    /// and the reconnect request.
    /// </summary>
    bool _connectionLost;
    bool _reconnectFinished;
    /// <summary>
    /// Count of in-flight slot requests: incremented when ReleaseSlot or OnPlayerDisconnected sends
    /// one, decremented by either answer callback; ReconnectOnWorldSwitch waits for it to reach
    /// zero.
    /// </summary>
    int _pendingRequests;
    SessionHandle _session;
    /// <summary>
    /// Cleared by a disconnect, a login or reconnect failure, or a world switch; while false,
    /// ReleaseSlot sends nothing and leaves its slot bookkeeping unchanged.
    /// </summary>
    bool _isActive = true;
    /// <summary>
    /// Slots not yet given to a player; filled by OnSceneReady, drawn from by OnSlotAssigned, and
    /// refilled when a slot is released.
    /// </summary>
    FasterList<int> _freeSlots = new FasterList<int>();
    /// <summary>
    /// Maps an occupied slot to the user name sent in its release or disconnect request.
    /// </summary>
    Dictionary<int, string> _slotNames = new Dictionary<int, string>();

    void EngineBase.OnDependenciesInjected()
    {
        NetworkEvents.AddPlayerDisconnectedListener(OnPlayerDisconnected);
        SceneEvents.AddSceneReadyListener(OnSceneReady);
        // Calling the iterator method only creates the enumerator; none of its body runs until the
        // world-switch handler steps through it.
        WorldEvents.OnWorldIsSwitching.Add(ReconnectOnWorldSwitch());

        // Each session callback below feeds one handler in this class; the handle is closed and
        // nulled in ReconnectOnWorldSwitch.
        _session = SessionFactory.Create();
        _session.AddDisconnectedListener(OnDisconnected);
        _session.AttachListener<SlotReadyEvent, SlotAssignment>(OnSlotAssigned);
        _session.AttachListener<LoginErrorEvent, string>(OnLoginError);
        _session.AttachListener<RecordSelectedEvent, int>(OnRecordSelected);
        _session.AttachListener<ReconnectFailedEvent, string>(OnReconnectFailed);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        NetworkEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnected);
        SceneEvents.RemoveSceneReadyListener(OnSceneReady);
    }

    void OnRecordSelected(int recordId)
    {
        // The session delivers the id as int and it is reinterpreted as uint for the record
        // service, so a negative id wraps to a large value.
        RecordService.SelectRecord((uint)recordId);
    }

    void OnDisconnected()
    {
        // Stops remote disconnects from sending further requests once the connection is gone.
        NetworkEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnected);
        _connectionLost = true;
        _isActive = false;
        // If a world switch is already past its _connectionLost check, these two assignments
        // release whichever wait loop it is in.
        _pendingRequests = 0;
        _reconnectFinished = true;
        ShowError(StringLookup.Get(1840115603), StringLookup.Get(1840011809));
    }

    void OnReconnectFailed(string message)
    {
        NetworkEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnected);
        _isActive = false;
        ShowError(StringLookup.Get(1840115603), StringLookup.Get(1840115639));
    }

    void OnLoginError(string message)
    {
        NetworkEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnected);
        _isActive = false;
        ShowError(StringLookup.Get(1840115603), StringLookup.Get(1840115678));
    }

    /// <summary>
    /// Both arguments are lookup keys, not display text; each is localized here along with the OK
    /// button label.
    /// </summary>
    void ShowError(string headerKey, string bodyKey)
    {
        GenericErrorData errorData = new GenericErrorData();
        errorData.header = Localization.Get(headerKey);
        errorData.body = Localization.Get(bodyKey);
        errorData.okButtonText = Localization.Get(StringLookup.Get(1840051859));
        // Dismissing the error resumes the game through a newly built ResumeGameCommand.
        errorData.onOkClicked += () =>
        {
            ResumeGameCommand command = CommandBuilder.Build<ResumeGameCommand>();
            command.Execute();
        };
        ErrorWindow.ShowErrorWindow(errorData, null, true);
        // Blocks keyboard shortcuts while the error is shown; GuiPauseTicker checks this mode
        // before toggling the pause menu.
        GuiController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
    }

    void OnSlotAssigned(SlotAssignment assignment)
    {
        // A random free slot is taken, so assignment order does not follow slot numbers; with no
        // slot left the error is logged and reported, and the player is not registered.
        if (_freeSlots.Count > 0)
        {
            // Seeded from the clock's millisecond, 0 to 999, so assignments whose millisecond
            // matches draw the same index for the same pool size.
            Random random = new Random(DateTime.Now.Millisecond);
            int index = random.Next(0, _freeSlots.Count);
            int slot = _freeSlots[index];
            _freeSlots.UnorderredRemoveAt(index);
            // The user name is recorded so the slot's later release can name the player in its
            // request.
            _slotNames[slot] = assignment.userName;
            SaveService.RegisterPlayer(assignment.playerId, assignment.displayName, assignment.userName, assignment.teamId, slot);
        }
        else
        {
            Utility.Console.LogError(StringLookup.Get(1840115710));
            ErrorReporter.ReportError(StringLookup.Get(1840115710), string.Empty, null, null);
        }
    }

    public void ReleaseSlot(int slot)
    {
        // While inactive the slot stays occupied and no request is sent.
        if (_isActive)
        {
            // The slot must be occupied, since the dictionary indexer throws for a missing key.
            string name = _slotNames[slot];
            _pendingRequests++;
            ServiceRequest request = RequestFactory.Create<ServiceRequest>();
            // Sends the flag as false, where OnPlayerDisconnected sends true for the same name.
            request.Inject(new NamedFlag(name, false));
            request.SetAnswer(new ServiceAnswer(OnRequestSucceeded, OnRequestFailed)).Execute();
            _slotNames.Remove(slot);
            _freeSlots.Add(slot);
        }
    }

    void OnPlayerDisconnected(int slot, int reason)
    {
        // Only remote players free their slot; a disconnect reported for the local player changes
        // nothing here.
        if (!EntityRegistry.IsLocalTarget(TargetType.Player, slot))
        {
            string name = _slotNames[slot];
            _pendingRequests++;
            ServiceRequest request = RequestFactory.Create<ServiceRequest>();
            request.Inject(new NamedFlag(name, true));
            request.SetAnswer(new ServiceAnswer(OnRequestSucceeded, OnRequestFailed)).Execute();
            _slotNames.Remove(slot);
            _freeSlots.Add(slot);
        }
    }

    /// <summary>
    /// Slots run 1 to 100 with the local one left out; for localSlot 3 the pool becomes 1, 2 and 4
    /// through 100, 99 entries.
    /// </summary>
    void OnSceneReady(int localSlot)
    {
        for (int slot = 1; slot <= 100; slot++)
        {
            if (slot != localSlot)
                _freeSlots.Add(slot);
        }
        SendStartupRequest();
    }

    void SendStartupRequest()
    {
        StartupRequest request = RequestFactory.Create<StartupRequest>();
        request.SetAnswer(new ServiceAnswer(OnStartupSucceeded, OnStartupFailed)).Execute();
    }

    /// <summary>
    /// Startup failure is shown as a login error; the pending counter is untouched because startup
    /// was never counted.
    /// </summary>
    void OnStartupFailed(ServiceBehaviour behaviour)
    {
        OnLoginError(string.Empty);
    }

    /// <summary>
    /// Decrements before reporting, so a failed request still lets a waiting world switch proceed.
    /// </summary>
    void OnRequestFailed(ServiceBehaviour behaviour)
    {
        _pendingRequests--;
        OnLoginError(string.Empty);
    }

    void OnRequestSucceeded()
    {
        _pendingRequests--;
    }

    void OnStartupSucceeded()
    {
    }

    void OnReconnectSucceeded()
    {
        _reconnectFinished = true;
    }

    /// <summary>
    /// Marks the reconnect done even on failure so the world-switch wait ends, then reports the
    /// exception message.
    /// </summary>
    void OnReconnectRequestFailed(ServiceBehaviour behaviour)
    {
        _reconnectFinished = true;
        ErrorReporter.ReportError(StringLookup.Get(1840114712), behaviour.exceptionThrown.Message, null, null);
    }

    IEnumerator ReconnectOnWorldSwitch()
    {
        // Deactivates and detaches first, so no new slot request or disconnect error can start
        // while the session is torn down.
        _isActive = false;
        NetworkEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnected);
        _session.RemoveDisconnectedListener(OnDisconnected);
        _session.Close();
        _session = null;

        // After a lost connection no reconnect is attempted.
        if (_connectionLost)
            yield break;

        // Yields one step at a time until every counted slot request has been answered.
        while (_pendingRequests > 0)
            yield return null;

        ReconnectRequest reconnectRequest = RequestFactory.Create<ReconnectRequest>();
        reconnectRequest.SetAnswer(new ServiceAnswer(OnReconnectSucceeded, OnReconnectRequestFailed));
        reconnectRequest.Execute();

        // _reconnectFinished is set by either reconnect answer; if it is already true from an
        // earlier disconnect, this loop ends at once.
        while (!_reconnectFinished)
            yield return null;
    }
}
