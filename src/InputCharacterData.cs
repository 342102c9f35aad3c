using System;
using UnityEngine;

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

    /// <summary>
    /// Takes each axis's value from the input axis of the same name.
    /// </summary>
    public void Read(params CharacterInputAxis[] axes)
    {
        foreach (CharacterInputAxis axis in axes)
            data[(int)axis] = Input.GetAxis(axis.ToString());
    }
}
