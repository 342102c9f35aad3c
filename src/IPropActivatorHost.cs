/// <summary>
/// Reports active, busy and MenuTransitionResult state, takes a flag, and binds a
/// MothershipPropActivator.
/// </summary>
internal interface IPropActivatorHost
{
    bool IsActive();
    MenuTransitionResult GetState();
    bool IsBusy();
    void SetFlag(bool flag);
    void Bind(Mothership.MothershipPropActivator activator);
}
