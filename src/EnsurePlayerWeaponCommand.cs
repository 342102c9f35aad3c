/*
 * For the player id in a byte message, asks the weapon service to ensure a weapon, but only when
 * no player target with that id is registered yet. Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class EnsurePlayerWeaponCommand : IInjectableCommand<object>
{
    ByteMessage _message;

    [Inject] public NetworkEventSender NetworkSender { private get; set; }
    [Inject] public ITargetLookup PlayerService { private get; set; }
    [Inject] public PlayerWeaponService WeaponService { get; set; }

    public ICommand Inject(object data)
    {
        _message = data as ByteMessage;
        return this;
    }

    public void Execute()
    {
        if (!PlayerService.HasTarget(TargetType.Player, _message.Value))
        {
            WeaponService.EnsureWeapon(_message.Value);
        }
    }
}
