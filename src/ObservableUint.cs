using System;

/// <summary>
/// Holds a value and a change callback; setting the value does not invoke the callback.
/// </summary>
struct ObservableUint
{
    uint _value;
    Action<uint> _changed;

    public uint GetValue()
    {
        return _value;
    }

    public void SetValue(uint value)
    {
        _value = value;
    }

    public Action<uint> GetChanged()
    {
        return _changed;
    }

    public void SetChanged(Action<uint> changed)
    {
        _changed = changed;
    }
}
