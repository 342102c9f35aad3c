/*
 * Shows the battle stats screen: sets the HUD state, turns input off, then asks the GUI controller
 * to show the screen, in that order.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class ShowBattleStatsCommand : ICommand
{
    [Inject]
    public HudController HudController { private get; set; }
    [Inject]
    public GuiController GuiController { private get; set; }
    [Inject]
    public InputController InputController { private get; set; }

    public void Execute()
    {
        HudController.SetHudState(true);
        InputController.SetInputEnabled(false);
        GuiController.HandleGuiInput(GuiScreens.BattleStatsScreen, GuiInputType.Show);
    }
}
