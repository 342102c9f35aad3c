/*
 * Sends a MultipleFireMissData payload over the network as a MultipleFireMisses event. Inject
 * stores the data and Execute sends it through the injected sender.
 */
using Simulation;
using UnityEngine;
using Svelto.Command;
using Svelto.IoC;
using NetworkEvents;

internal sealed class MultipleFireMissesCommand : IInjectableCommand<MultipleFireMissData> {
    private MultipleFireMissData payload;

    [Svelto.IoC.Inject]
    public NetworkEventSender NetworkDispatcher {
        private get { return networkDispatcher; }
        set { networkDispatcher = value; }
    }
    private NetworkEventSender networkDispatcher;

    [Svelto.IoC.Inject]
    public ITeamInfo TeamInfo {
        private get { return teamInfo; }
        set { teamInfo = value; }
    }
    private ITeamInfo teamInfo;

    /// <summary>
    /// Returning this lets a caller chain Inject and Execute on the same instance; Execute uses
    /// whatever Inject stored last.
    /// </summary>
    public ICommand Inject(MultipleFireMissData a) {
        payload = a;
        return this;
    }

    public void Execute() {
        NetworkDispatcher.SendTypedCommand(NetworkEvent.MultipleFireMisses, payload);
    }
}
