/// <summary>
/// Declares a settings presenter that is set up with music, effects and voice audio groups and can
/// save settings.
/// </summary>
internal interface ISettingsPresenter
{
    void InitializeAndSet(Fabric.GroupComponent musicGroup, Fabric.GroupComponent effectsGroup, Fabric.GroupComponent voiceGroup);
    void SaveSettings();
}
