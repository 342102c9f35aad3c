using System;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// Turns overclock level-up and level-down input into the next cooldown tick declared for the local player, once per
/// press rather than every frame.
/// </summary>
sealed class ShieldChargeInputEngine : IEngine
{
    bool _pressed;

    [Inject] ChargeStore _cooldownService
    {
        get;
        set;
    }

    [Inject] ITargetLookup playerIdentity
    {
        get;
        set;
    }
    
    public Type[] AcceptedComponents()
    {
        return new Type[]
        {
            typeof (ShieldInputComponent)
        };
    }

    /// <summary>
    /// Slots at or above this index get no cooldown declared on level-up input.
    /// </summary>
    public static int MaxStacks = 14;

    public void Add(IComponent component)
    {
        if (component is ShieldInputComponent)
        {
            (component as ShieldInputComponent).AddCharacterInputListener(InputListener);
        }
    }

    public void Remove(IComponent component)
    {
        if (component is ShieldInputComponent)
        {
            (component as ShieldInputComponent).RemoveCharacterInputListener(InputListener);
        }
    }


    void InputListener(InputCharacterData data)
    {
        // Any value above zero counts as pressed.
        float levelUp = data.data[(int)CharacterInputAxis.OVERCLOCK_LEVEL_UP];
        float levelDown = data.data[(int)CharacterInputAxis.OVERCLOCK_LEVEL_DOWN];
        if (levelUp > 0)
        {
            // Only the first frame of a press declares a cooldown; the flag stays set until both
            // inputs are released.
            if (!_pressed)
            {
                int currSlot = _cooldownService.GetCurrentWeaponSlotIndex(playerIdentity.GetLocalTargetId());
                if (currSlot < MaxStacks)
                {
                    // One tick after the slot's current next tick, so the new cooldown lands
                    // strictly later.
                    float nextCDTick =_cooldownService.GetNextCDTickForSlot(currSlot) + 1;
                    _cooldownService.DeclareNextCDTime(playerIdentity.GetLocalTargetId(), nextCDTick, true);
                }
                _pressed = true;
            }
        }
        else if (levelDown > 0)
        {
            if (!_pressed)
            {
                // Level-down looks two slots back; if that is below zero the declared tick stays 0.
                int lastSlot = _cooldownService.GetCurrentWeaponSlotIndex(playerIdentity.GetLocalTargetId()) - 2;
                float nextCDTick = 0;
                if (lastSlot >= 0)
                {
                    nextCDTick = _cooldownService.GetNextCDTickForSlot(lastSlot) + 1;
                }
                _cooldownService.DeclareNextCDTime(playerIdentity.GetLocalTargetId(), nextCDTick, true);
                _pressed = true;
            }
        }
        else
        {
            // Releasing both inputs rearms the next press.
            _pressed = false;
        }
    }
}
