using System;

/// <summary>
/// One frame of character input: a value per CharacterInputAxis, indexed by the axis value.
/// </summary>
internal sealed class InputCharacterData
{
    public readonly float[] data = new float[Enum.GetValues(typeof(CharacterInputAxis)).Length];

    public float this[CharacterInputAxis axis]
    {
        get { return data[(int)axis]; }
    }
}
