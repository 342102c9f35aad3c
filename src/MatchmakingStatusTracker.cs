using System;
using System.Linq;
using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Reduces party queue data and queue start/stop events into one QueueStatus, raising StateChanged
/// only when it differs.
/// </summary>
internal sealed class MatchmakingStatusTracker : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization {
    private bool isQueueActive;
    private bool hasQueuedMembers;
    private bool allMembersQueued;
    private QueueStatus currentStatus;
    private FrameworkEventBus frameworkEvents;
    public Action<QueueStatus> StateChanged = delegate { };
    private bool isSolo = true;

    /// <summary>
    /// Handlers added here are removed on destruction; both pairs must stay matched or callbacks
    /// outlive the framework.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized() {
        FrameworkEvents.AddQueueStartedListener(OnQueueStarted);
        FrameworkEvents.AddQueueStoppedListener(OnQueueStopped);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        FrameworkEvents.RemoveQueueStartedListener(OnQueueStarted);
        FrameworkEvents.RemoveQueueStoppedListener(OnQueueStopped);
    }

    [Inject]
    internal FrameworkEventBus FrameworkEvents {
        private get { return frameworkEvents; }
        set { frameworkEvents = value; }
    }

    public void OnQueueUpdated(NetworkStatus status) {
        // When the status reports no party data, counts are set to 0 queued of 1 total, which
        // makes the tracker solo and the status None.
        if (!status.IsInPlatoon()) {
            SetQueueCounts(0, 1);
        } else {
            QueueEntry[] entries = status.GetMembers();
            int queuedCount = entries.Count(entry => entry.queueState == QueueEntry.QueueEntryState.InQueue);
            int totalCount = status.GetMemberCount();
            SetQueueCounts(queuedCount, totalCount);
        }
    }

    private void SetQueueCounts(int queuedCount, int totalCount) {
        isSolo = totalCount == 1;
        hasQueuedMembers = queuedCount > 0;
        // With zero members both counts are 0, so this is true although nobody is queued.
        allMembersQueued = queuedCount == totalCount;
        UpdateStatus();
    }

    private void OnQueueStarted() {
        SetQueueActive(true);
    }

    private void OnQueueStopped() {
        SetQueueActive(false);
    }

    private void SetQueueActive(bool active) {
        isQueueActive = active;
        UpdateStatus();
    }

    private void UpdateStatus() {
        var status = QueueStatus.None;
        // Solo always yields None, whatever the queue flags say.
        if (isSolo) {
            status = QueueStatus.None;
        } else if (!isQueueActive) {
            if (hasQueuedMembers) {
                status = QueueStatus.MembersQueued;
            }
        } else if (allMembersQueued) {
            status = QueueStatus.AllQueued;
        } else {
            status = QueueStatus.PartiallyQueued;
        }
        // currentStatus is updated after notifying, so handlers still see the old value while
        // running.
        if (currentStatus != status) {
            StateChanged(status);
            currentStatus = status;
        }
    }
}
