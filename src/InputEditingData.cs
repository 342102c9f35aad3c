using System;

/// <summary>
/// One frame of editing input: a value per EditingInputAxis, indexed by the axis value.
/// </summary>
internal sealed class InputEditingData
{
    public readonly float[] data = new float[Enum.GetValues(typeof(EditingInputAxis)).Length];

    public float this[EditingInputAxis axis]
    {
        get { return data[(int)axis]; }
    }
}
