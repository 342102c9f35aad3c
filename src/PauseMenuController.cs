using log4net;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

internal sealed class PauseMenuController : GuiScreenBase, IPauseMenuController, IComponent
{
    private PauseMenuWidgetSimulation _widget;
    private Action _onShown = () => { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddShownCallback(Action callback)
    {
        _onShown += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveShownCallback(Action callback)
    {
        _onShown -= callback;
    }

    [Inject]
    public InteractionBlocker InteractionBlocker { private get; set; }

    [Inject]
    public CommandBuilder CommandBuilder { private get; set; }

    [Inject]
    public GuiController GuiInputService { private get; set; }

    [Inject]
    public ITeamInfo TeamInfo { private get; set; }

    [Inject]
    public SessionState SessionState { private get; set; }

    [Inject]
    public ITargetLookup TargetLookup { private get; set; }

    [Inject]
    public ITeleportCooldownController TeleportCooldown { private get; set; }


    public void SetWidgetSimulation(PauseMenuWidgetSimulation widget)
    {
        _widget = widget;
    }


    #region IMenuController

    public GuiScreens GetScreen()
    {
        return GuiScreens.PauseMenu;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsInteractable()
    {
        return true;
    }

    public bool IsBackgroundEnabled()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {

    }

    public MenuTransitionResult GetMenuState()
    {
        _widget.Show(PauseMenuWidgetSimulation.MenuType.TestMode);
        _onShown.Invoke();

        InteractionBlocker.SetBlocked(true);

        return MenuTransitionResult.None;
    }

    public bool Hide()
    {
        _widget.Hide();
        InteractionBlocker.SetBlocked(false);
        return true;
    }

    public bool IsActive()
    {
        if (_widget == null)
            return false;
        return _widget.IsActive();
    }

    public void SetWidget(IPauseMenuWidget widget)
    {
        SetWidgetSimulation(widget as PauseMenuWidgetSimulation);
    }
    #endregion IMenuController

    public void Clicked(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.Confirm:
                HandleConfirm();
                break;
            case ButtonType.Cancel:
                HandleCancel();
                break;
            case ButtonType.Teleport:
                HandleTeleport();
                break;
            default:
                break;
        }
    }

    private void HandleConfirm()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));

        CommandBuilder.Build<ResumeGameCommand>().Inject(true)
            .Execute();

        GuiInputService.HandleGuiInput(GuiScreens.None, GuiInputType.Toggle);
        GuiInputService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
    }

    private void HandleCancel()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        GuiInputService.HandleGuiInput(GuiScreens.None, GuiInputType.Toggle);
    }

    private void HandleTeleport()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));

        TeleportCooldown.TeleportAttemptStarted();
        if (TeleportCooldown.TeleportIsAllowed())
        {
            var teleportCommand = CommandBuilder.Build<TeleportCommand>();
            teleportCommand.Execute();
        }

        GuiInputService.HandleGuiInput(GuiScreens.None, GuiInputType.Toggle);

        TaskRunner.Instance.Run(TeleportCooldownRoutine(), true);
    }

    private IEnumerator TeleportCooldownRoutine()
    {
        yield return new WaitForSeconds(2.5f);
        TeleportCooldown.TeleportAttemptEnded();
    }
}
