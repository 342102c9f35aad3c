using System;
using Svelto.ES.Legacy;
using Svelto.IoC;

/// <summary>
/// Turns fire and laser input into the next cooldown tick declared for the local player, once per
/// press rather than every frame.
/// </summary>
sealed class ShieldChargeInputEngine : IEngine
{
    bool _firing;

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
    /// Slots at or above this index get no cooldown declared on fire input.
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
        // Indices 21 and 22 of the input array are read as the fire and laser axes; any value
        // above zero counts as pressed.
        float fire = data.data[(int)CharacterInputAxis.OVERCLOCK_LEVEL_UP];
        float laser = data.data[(int)CharacterInputAxis.OVERCLOCK_LEVEL_DOWN];
        if (fire > 0)
        {
            // Only the first frame of a press declares a cooldown; the flag stays set until both
            // inputs are released.
            if (!_firing)
            {
                int currSlot = _cooldownService.GetCurrentWeaponSlotIndex(playerIdentity.GetLocalTargetId());
                if (currSlot < MaxStacks)
                {
                    // One tick after the slot's current next tick, so the new cooldown lands
                    // strictly later.
                    float nextCDTick =_cooldownService.GetNextCDTickForSlot(currSlot) + 1;
                    _cooldownService.DeclareNextCDTime(playerIdentity.GetLocalTargetId(), nextCDTick, true);
                }
                _firing = true;
            }
        }
        else if (laser > 0)
        {
            if (!_firing)
            {
                // Laser looks two slots back; if that is below zero the declared tick stays 0.
                int lastSlot = _cooldownService.GetCurrentWeaponSlotIndex(playerIdentity.GetLocalTargetId()) - 2;
                float nextCDTick = 0;
                if (lastSlot >= 0)
                {
                    nextCDTick = _cooldownService.GetNextCDTickForSlot(lastSlot) + 1;
                }
                _cooldownService.DeclareNextCDTime(playerIdentity.GetLocalTargetId(), nextCDTick, true);
                _firing = true;
            }
        }
        else
        {
            // Releasing both inputs rearms the next press.
            _firing = false;
        }
    }
}
