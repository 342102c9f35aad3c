/*
 * Drives a badge unlock screen. Once the framework is initialized it requests the badge slot
 * state, and readiness follows from the answer. A locked slot starts a chain that refreshes the
 * unlocked items, then the cube inventory, then notifies the badge state and sets IsReady; any
 * other slot sets IsReady at once. The screen can show only after a screen has been supplied and
 * IsReady is set, and showing passes the stored slot to it. A failed request clears readiness and
 * shows the standard error window.
 */
using Mothership;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class BadgeUnlockScreenController : GuiScreenBase, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IComponent
{
    public LeagueRewardBadgeUnlockScreen BadgeScreen;
    public bool IsReady;
    private ItemSlotState slotState;
    private GuiController screenNavigator;
    private IServiceRequestFactory serviceRequestFactory;
    private IBadgeState badgeState;
    private IUnlockedItemsData unlockedItemsData;
    private ICubeService cubeService;

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        RequestBadgeState();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Clearing the screen makes IsReadyToShow and IsActive return false after destruction.
        BadgeScreen = null;
    }

    [Inject]
    public GuiController ScreenNavigator
    {
        private get { return screenNavigator; }
        set { screenNavigator = value; }
    }

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory
    {
        private get { return serviceRequestFactory; }
        set { serviceRequestFactory = value; }
    }

    [Inject]
    public IBadgeState BadgeState
    {
        private get { return badgeState; }
        set { badgeState = value; }
    }

    [Inject]
    public IUnlockedItemsData UnlockedItemsData
    {
        private get { return unlockedItemsData; }
        set { unlockedItemsData = value; }
    }

    [Inject]
    public ICubeService CubeService
    {
        private get { return cubeService; }
        set { cubeService = value; }
    }

    public GuiScreens GetScreen()
    {
        return GuiScreens.LeagueBadgeRewardsScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AnyKeyClear;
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

    public bool IsReadyToShow()
    {
        // Both conditions are needed: SetBadgeScreen must have been called and the request chain
        // must have finished, in either order.
        return BadgeScreen != null && IsReady;
    }

    private void RequestBadgeState()
    {
        BadgeUnlockRequest request = ServiceRequestFactory.Create<BadgeUnlockRequest>();
        request.SetAnswer(new ServiceAnswer<ItemSlotState>((ItemSlotState state) =>
        {
            slotState = state;
            // When the slot is locked, IsReady stays false until OnInventoryRefreshed runs at the
            // end of the refresh chain, so the screen is not shown in the meantime.
            if (slotState.IsLocked)
            {
                UnlockedItemsData.Refresh(OnUnlockedItemsRefreshed);
            }
            else
            {
                IsReady = true;
            }
        }, OnRequestFailed));
        request.Execute();
    }

    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        // Clearing IsReady keeps IsReadyToShow false after a failure, even if the chain had
        // already set it.
        IsReady = false;
        slotState = default(ItemSlotState);
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }

    public bool HasUnlockedBadge()
    {
        if (slotState.IsEnabled)
        {
            return true;
        }
        return false;
    }

    public void SetBadgeScreen(LeagueRewardBadgeUnlockScreen screen)
    {
        BadgeScreen = screen;
    }

    public MenuTransitionResult GetMenuState()
    {
        // Getting the menu state also shows the screen, so BadgeScreen must already be set; it
        // uses the slot stored by the last answer.
        BadgeScreen.Show(slotState.Slot);
        return MenuTransitionResult.None;
    }

    public bool Hide()
    {
        // The method returns false straight away. The screen hides and the navigator is told only
        // when the hide animation calls back.
        BadgeScreen.PlayHideAnimation(() =>
        {
            BadgeScreen.Hide();
            ScreenNavigator.HandleGuiInput(GuiScreens.None, GuiInputType.Hide);
        });
        return false;
    }

    public bool IsActive()
    {
        return BadgeScreen != null && BadgeScreen.IsActive();
    }

    private void OnUnlockedItemsRefreshed()
    {
        // This is the second step of the locked-slot chain. The inventory refresh runs only after
        // the unlocked items have been refreshed.
        CubeService.RefreshInventory(OnInventoryRefreshed);
    }

    private void OnInventoryRefreshed()
    {
        BadgeState.NotifyBadgeUnlocked();
        IsReady = true;
    }
}
