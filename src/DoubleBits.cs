using System;

/// <summary>
/// A double and its IEEE 754 bit pattern.
/// </summary>
internal sealed class DoubleBits
{
    public DoubleBits(double value)
    {
        Value = value;
    }

    public double Value { get; private set; }

    public long Bits
    {
        get { return BitConverter.DoubleToInt64Bits(Value); }
    }

    /// <summary>
    /// Takes the value the bit pattern stands for.
    /// </summary>
    public void Reuse(long bits)
    {
        Value = BitConverter.Int64BitsToDouble(bits);
    }
}
