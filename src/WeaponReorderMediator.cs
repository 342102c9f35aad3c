/*
 * Drives the loadout weapon reorder screen. It fills the view's slot buttons from the spawn-sorted
 * weapon order, handles slot clicks to select, move, swap or delete weapons, and reports the
 * outcome to listeners when the screen hides. The _doCancel flag links these steps.
 * ShowItemSelection clears it to hold a pending item, a later move into a slot places that item
 * and sets the flag again, and Hide then calls either the cancel listeners with the buttons or the
 * item listeners with the pending descriptor. SetView must run before the screen is shown or
 * hidden, because those paths use the view, buttons and cursor it stores.
 */
using Mothership;
using UnityEngine;
using Utility;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Context;
using Svelto.Ticker;

sealed class WeaponReorderMediator : GuiScreenBase, Svelto.ES.Legacy.IComponent, ITickable
{

    public GuiScreens GetScreen()
    {
        return GuiScreens.ManageLoadoutScreen;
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

    [Inject] internal WeaponSubCategoryUtility    SubCategoryUtility { private get; set; }
    [Inject] internal GuiController               LoadoutScreenManager { private get; set; }
    [Inject] internal IWeaponOrderProvider        WeaponOrderProvider { private get; set; }

    WeaponReorderButton               _selectedWeaponReorderButton;
    WeaponReorderCursor               _weaponReorderCursor;
    WeaponReorderView        _weaponReorderView;
    WeaponReorderButton[]             _weaponReorderButtons;

    /// <summary>
    /// True when closing should report a cancel; false while an item chosen in ShowItemSelection
    /// waits to be placed or handed on.
    /// </summary>
    bool                              _doCancel;
    IItemDescriptor                   _selectedWeaponDescriptor;

    /// <summary>
    /// Both delegates start with empty static handlers, so they can be invoked even when no
    /// listener has been added.
    /// </summary>
    System.Action<WeaponReorderButton[]> _onCancel;
    System.Action<IItemDescriptor>          _onNewEquipment;

    public WeaponReorderMediator()
    {
        _doCancel = true;

        _onCancel = onCancel;
        _onNewEquipment = onNewEquipment;
    }
    
    /// <summary>
    /// Synchronized locks on this instance, so listener changes made from different threads run one
    /// at a time.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddButtonsListener(System.Action<WeaponReorderButton[]> listener)
    {
        _onCancel += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveButtonsListener(System.Action<WeaponReorderButton[]> listener)
    {
        _onCancel -= listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddItemListener(System.Action<IItemDescriptor> listener)
    {
        _onNewEquipment += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveItemListener(System.Action<IItemDescriptor> listener)
    {
        _onNewEquipment -= listener;
    }

    /// <summary>
    /// Refreshes every slot from the current order before showing the view, and keeps the menu
    /// stack going with an immediate show.
    /// </summary>
    MenuTransitionResult GuiScreenBase.GetMenuState()
    {
        refreshButtons();
        _weaponReorderView.Show();

        return MenuTransitionResult.KeepStackGoingImmediateShow;
    }

    /// <summary>
    /// Turns off the cursor and sends the cancel or item callback before the view is hidden.
    /// </summary>
    bool GuiScreenBase.Hide()
    {
        _weaponReorderCursor.Deactivate();
        sendCallbacks();
        _weaponReorderView.Hide();
        return true;
    }

    bool GuiScreenBase.IsActive()
    {
        if (_weaponReorderView == null)
        {
            return false;
        }

        return _weaponReorderView.IsActive();
    }

    public void EnableBackground(bool isOn)
    {
        
    }

    /// <summary>
    /// Caches the view's buttons and cursor. The button array's order is the slot index that
    /// refreshButtons and swapToSlot rely on.
    /// </summary>
    public void SetView(WeaponReorderView reorderView)
    {
        _weaponReorderView = reorderView;
        _weaponReorderButtons = reorderView.buttons;
        _weaponReorderCursor = reorderView.weaponCursor;
    }

    /// <summary>
    /// Holds the descriptor as pending, shows its sprite on the cursor, and asks the GUI controller
    /// to show the loadout screen.
    /// </summary>
    public void ShowItemSelection(IItemDescriptor descriptor)
    {
        _doCancel = false;

        _selectedWeaponDescriptor = descriptor;
        string weaponSprite = SubCategoryUtility.GetWeaponSpriteBySubCategory(_selectedWeaponDescriptor);

        _weaponReorderCursor.ShowSpriteAndActivate(weaponSprite);

        LoadoutScreenManager.HandleGuiInput(GuiScreens.ManageLoadoutScreen, GuiInputType.Show);
    }

    /// <summary>
    /// Delete confirm hands the selected slot's descriptor to the item listeners and empties the
    /// slot. Delete cancel restores the slot. Confirm hides all screens. Other button types are
    /// ignored.
    /// </summary>
    public void OnButtonClicked(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.WeaponReorderDeleteConfirm:
                _onNewEquipment(_selectedWeaponReorderButton.itemDescriptor);
                _selectedWeaponReorderButton.ShowEmptyWeaponSlot();
                _weaponReorderView.HideConfirmDeleteDialog();
                break;
            case ButtonType.Confirm:
                LoadoutScreenManager.HandleGuiInput(GuiScreens.None, GuiInputType.Hide);
                break;
            case ButtonType.WeaponReorderDeleteCancel:
                _selectedWeaponReorderButton.CancelDelete();
                _weaponReorderView.HideConfirmDeleteDialog();
                break;
        }
    }

    /// <summary>
    /// The clicked button becomes the selection before the switch, so the move step and the later
    /// confirm or cancel buttons act on it.
    /// </summary>
    public void OnSlotClicked(WeaponReorderButton component)
    {
        _selectedWeaponReorderButton = component;

        switch(component.buttonState)
        {
            case WeaponReorderButton.State.Select:
                showSelectedSlot(component);
                break;
            case WeaponReorderButton.State.MoveToSlot:
                moveToSlot(component);
                break;
            case WeaponReorderButton.State.Swap:
                swapToSlot(component);
                break;
            case WeaponReorderButton.State.Delete:
               deleteStart(component);
                break;
        }
    }

    /// <summary>
    /// Looks up the weapon name by a weapon_{category}_{size} key and puts it into the delete
    /// description shown in the confirm dialog. The slot itself is emptied only when the confirm
    /// button reaches OnButtonClicked.
    /// </summary>
    void deleteStart(WeaponReorderButton component)
    {
        IItemDescriptor itemDescriptor = component.itemDescriptor;

        string weaponDescription =
            StringTableBase<StringTable>.Instance.GetString(string.Format(
            "weapon_{0}_{1}", itemDescriptor.itemCategory.ToString(), itemDescriptor.itemSize.ToString()));

        string fullDescription = StringTableBase<StringTable>.Instance.GetReplaceString(
            "REORDER_MAIN_DELETEDESCRIPTION",
            "REORDER_MAIN_DELETEDESCRIPTION_THING", 
            weaponDescription);

        _weaponReorderView.ShowConfirmDeleteDialog(fullDescription);
    }

    /// <summary>
    /// With an item pending, the item is shown in the clicked slot, the cursor is turned off and
    /// the flag is set back to cancel. In every case the clicked slot becomes the highlighted one.
    /// </summary>
    void moveToSlot(WeaponReorderButton component)
    {
        if(!_doCancel)
        {
            moveWeaponDescriptorTo(_selectedWeaponReorderButton, _selectedWeaponDescriptor);
            _weaponReorderCursor.Deactivate();
            _doCancel = true;
        }

        showSelectedSlot(component);
    }

    /// <summary>
    /// Swaps the descriptors shown in this slot and in the slot at its newIndex, then selects the
    /// partner. For example, with A in slot 2 and B at newIndex 5, slot 5 shows A, slot 2 shows B,
    /// and slot 5 is highlighted.
    /// </summary>
    void swapToSlot(WeaponReorderButton component)
    {
        int newIndex = component.newIndex;
        WeaponReorderButton swapComponent = _weaponReorderButtons[newIndex];
        IItemDescriptor swapDescriptor = swapComponent.itemDescriptor;

        moveWeaponDescriptorTo(swapComponent, component.itemDescriptor);
        moveWeaponDescriptorTo(component, swapDescriptor);

        showSelectedSlot(swapComponent);
    }

    /// <summary>
    /// Sets each button's index and descriptor from the spawn-sorted order by position, so button i
    /// shows item i, or an empty slot when that descriptor is null. The first button is then
    /// highlighted, and the cursor is turned off when no descriptor has been selected.
    /// </summary>
    void refreshButtons()
    {
        WeaponOrder weaponOrder = WeaponOrderProvider.GetSpawnSortedItems();

        for (int weaponOrderIndex = 0; weaponOrderIndex < _weaponReorderButtons.Length; weaponOrderIndex++)
        {
            IItemDescriptor weaponDescriptor = weaponOrder.GetItemDescriptorByIndex(weaponOrderIndex);
            WeaponReorderButton component = _weaponReorderButtons[weaponOrderIndex];
            component.index = weaponOrderIndex;
            component.itemDescriptor = weaponDescriptor;
            moveWeaponDescriptorTo(component, weaponDescriptor);
        }
        showSelectedSlot(null);

        if(_selectedWeaponDescriptor == null)
        {
            _weaponReorderCursor.Deactivate();
        }
    }

    /// <summary>
    /// Marks one button as selected and highlights it, clearing the rest. Passing null selects the
    /// first button: on the first pass the null is replaced by button 0, which then matches and
    /// stays chosen for the rest of the loop.
    /// </summary>
    void showSelectedSlot(WeaponReorderButton slotToShowAsSelected)
    {
        for (int i = 0; i < _weaponReorderButtons.Length; i++)
        {
            WeaponReorderButton currentReorderButton = _weaponReorderButtons[i];

            if(slotToShowAsSelected == null)
            {
                slotToShowAsSelected = currentReorderButton;
            }            

            if(slotToShowAsSelected == currentReorderButton)
            {
                slotToShowAsSelected.ShowSelectedSlot(true);
                _weaponReorderView.HighlightButton(slotToShowAsSelected.gameObject);
            }
            else
            {
                _weaponReorderButtons[i].ShowSelectedSlot(false);
            }
        }
    }
    /// <summary>
    /// A null descriptor shows an empty slot. Otherwise the slot gets the descriptor, its localised
    /// name from the weapon_{category}_{size} key, and its sub-category sprite.
    /// </summary>
    void moveWeaponDescriptorTo(WeaponReorderButton component, IItemDescriptor descriptor)
    {
        if (descriptor == null)
        {
            component.ShowEmptyWeaponSlot();
        }
        else
        {
            string weaponDescription =
            StringTableBase<StringTable>.Instance.GetString(string.Format(
            "weapon_{0}_{1}", descriptor.itemCategory.ToString(), descriptor.itemSize.ToString()));

            string weaponSprite = SubCategoryUtility.GetWeaponSpriteBySubCategory(descriptor);

            component.ShowWeaponSlot(descriptor, weaponSprite, weaponDescription);
        }
    }

    /// <summary>
    /// Runs on hide: it reports the button array to the cancel listeners, or hands the pending
    /// descriptor to the item listeners.
    /// </summary>
    void sendCallbacks()
    {
        if (_doCancel)
        {
            _onCancel(_weaponReorderButtons);
        }
        else
        {
            _onNewEquipment(_selectedWeaponDescriptor);
            // The item was handed on, so the next close cancels again.
            _doCancel = true;
        }
    }

    static void onCancel(WeaponReorderButton[] equipment)
    {

    }

    static void onNewEquipment(IItemDescriptor descriptor)
    {

    }

    /// <summary>
    /// When Cancel is pressed while the GUI controller is ready and some screen is active, toggles
    /// the loadout screen.
    /// </summary>
    void ITickable.Tick(float dt)
    {
        if(InputManager.GetInstance().GetButtonDown("Cancel") && LoadoutScreenManager.IsReady() && LoadoutScreenManager.GetActiveScreen() != GuiScreens.None)
        {
            LoadoutScreenManager.HandleGuiInput(GuiScreens.ManageLoadoutScreen, GuiInputType.Toggle);
        }
    }
}
