/*
 * Forwards a shot packet to the network. Inject stores its argument as a ShotDataPacket and
 * returns the command, and Execute sends that packet as a FireWeaponEffect event through the
 * injected sender.
 */
using Simulation;
using UnityEngine;
using Svelto.ES;
using Svelto.Command;
using Svelto.IoC;
using NetworkEvents;
using Svelto.Factories;

internal sealed class FireWeaponEffectCommand : IInjectableCommand<object> {
    private ShotDataPacket payload;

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

    public ICommand Inject(object data) {
        // The as cast gives null for any argument that is not a ShotDataPacket, so Execute then
        // sends a null payload.
        this.payload = data as ShotDataPacket;
        return this;
    }

    public void Execute() {
        NetworkDispatcher.SendTypedCommand(NetworkEvent.FireWeaponEffect, this.payload);
    }
}
