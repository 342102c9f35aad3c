/*
 * Tracks an editing mirror line. Input toggles mirroring and steps the line's offset, and
 * listeners hear about enable changes and the resulting line and side. Mirroring can be toggled
 * only while the cursor is locked, and listeners are told it is enabled only while the mirror is
 * on and the cursor is locked. The enabled flag and offset are also kept in static fields, so they
 * carry across instances and are reapplied the first time an instance sees the cursor switch to
 * lock.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class MirrorController : EditingInputBase, EngineBase, IInputComponent, IComponent
{
    private static bool savedMirrorEnabled;
    private static int savedMirrorOffset;
    private bool mirrorEnabled;
    private bool cursorLocked;
    private bool savedStateRestored;
    private int mirrorOffset;
    private Action<bool> onEnabledChanged;
    private Action<int, int> onMirrorLineChanged;
    private ICursorMode cursorMode;
    private CollisionGrid grid;

    public MirrorController()
    {
        // The cursor counts as locked until the first mode switch says otherwise, so toggling
        // works before any switch event.
        cursorLocked = true;
        // Both delegates start with no-op handlers, so they can be invoked without null checks
        // before any listener is added.
        onEnabledChanged = IgnoreEnabledChange;
        onMirrorLineChanged = (line, side) => { };
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddEnabledListener(Action<bool> listener)
    {
        onEnabledChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveEnabledListener(Action<bool> listener)
    {
        onEnabledChanged -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddMirrorListener(Action<int, int> listener)
    {
        onMirrorLineChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveMirrorListener(Action<int, int> listener)
    {
        onMirrorLineChanged -= listener;
    }

    void EngineBase.OnDependenciesInjected()
    {
        CursorMode.OnSwitch += OnCursorModeSwitched;
        savedStateRestored = false;
    }

    [Inject]
    public ICursorMode CursorMode
    {
        private get { return cursorMode; }
        set { cursorMode = value; }
    }

    [Inject]
    public CollisionGrid Grid
    {
        private get { return grid; }
        set { grid = value; }
    }

    public bool IsMirrorEnabled()
    {
        return mirrorEnabled;
    }

    private void OnCursorModeSwitched(global::CursorMode mode)
    {
        cursorLocked = mode == global::CursorMode.Lock;
        onEnabledChanged(mirrorEnabled && cursorLocked);
        // The restore runs once per instance, on the first switch into lock mode. It flips the
        // current enabled flag rather than setting it, and adds the saved offset to the current
        // offset with the usual clamping.
        if (cursorLocked && !savedStateRestored)
        {
            if (savedMirrorEnabled)
            {
                ToggleMirror();
            }
            if (savedMirrorOffset != 0)
            {
                MoveMirrorLine(savedMirrorOffset);
            }
            savedStateRestored = true;
        }
    }

    public void HandleEditingInput(InputEditingData input)
    {
        // Toggling needs a MIRROR_MODE value of exactly 1. Moving the line needs mirroring on and
        // an axis value beyond ±0.5, and each call moves it at most one step.
        if (cursorLocked && input[EditingInputAxis.MIRROR_MODE] == 1f)
        {
            ToggleMirror();
        }
        if (mirrorEnabled)
        {
            if (input[EditingInputAxis.MOVE_MIRROR_LINE] > 0.5f)
            {
                MoveMirrorLine(1);
            }
            else if (input[EditingInputAxis.MOVE_MIRROR_LINE] < -0.5f)
            {
                MoveMirrorLine(-1);
            }
        }
    }

    private void ToggleMirror()
    {
        if (cursorLocked)
        {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
            mirrorEnabled = !mirrorEnabled;
            onEnabledChanged(mirrorEnabled && cursorLocked);
            // Each change is written to the static field so that the next instance can restore it.
            savedMirrorEnabled = mirrorEnabled;
        }
    }

    private void MoveMirrorLine(int step)
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonHover));
        mirrorOffset += step;
        int line, side;
        // The offset stays within one less than the grid's x size in either direction; for
        // example, an x size of 10 holds it between -9 and 9.
        mirrorOffset = Mathf.Clamp(mirrorOffset, -Grid.GetSize().x + 1, Grid.GetSize().x - 1);
        ComputeMirrorLine(mirrorOffset, out line, out side);
        onMirrorLineChanged(line, side);
        savedMirrorOffset = mirrorOffset;
    }

    public void GetMirrorLine(out int line, out int side)
    {
        ComputeMirrorLine(mirrorOffset, out line, out side);
    }

    private void ComputeMirrorLine(int offset, out int line, out int side)
    {
        side = 0;
        if ((offset & 1) == 1)
        {
            side = offset > 0 ? 1 : -1;
        }
        line = offset / 2;
    }

    private static void IgnoreEnabledChange(bool enabled)
    {
    }
}
