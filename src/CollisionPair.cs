/*
 * Pairs two collision nodes and scores how costly it would be to merge them, measured against the
 * bounds of a shared context. Initialize, used by the constructor and open to callers, stores the
 * nodes and calls Recalculate, which rebuilds the combined bounds and cost. Pairs sort by cost
 * first and then by a unique id. Equal-cost pairs therefore stay distinct in sorted containers.
 */
using System;
using Simulation;
using UnityEngine;

internal sealed class CollisionPair : IComparable<CollisionPair>
{
    /// <summary>
    /// Incremented once per constructed pair, so each pair gets a higher id than the ones built
    /// before it; CompareTo uses the id to break cost ties.
    /// </summary>
    static int s_nextId;

    Bounds _bounds;
    readonly int _id;
    readonly CollisionContext _context;
    double _cost;
    CollisionNode _first;
    CollisionNode _second;
    float _volume;
    float _diagonalSquared;

    public CollisionPair(CollisionNode first, CollisionNode second, CollisionContext context)
    {
        _context = context;
        Initialize(first, second);
        _id = s_nextId++;
    }

    public int GetId()
    {
        return _id;
    }

    public double GetCost()
    {
        return _cost;
    }

    void SetCost(double cost)
    {
        _cost = cost;
    }

    public CollisionNode GetFirst()
    {
        return _first;
    }

    void SetFirst(CollisionNode first)
    {
        _first = first;
    }

    public CollisionNode GetSecond()
    {
        return _second;
    }

    void SetSecond(CollisionNode second)
    {
        _second = second;
    }

    public Bounds GetCombinedBounds()
    {
        return _bounds;
    }

    public CollisionContext GetContext()
    {
        return _context;
    }

    public float GetVolume()
    {
        return _volume;
    }

    void SetVolume(float volume)
    {
        _volume = volume;
    }

    public float GetDiagonalSquared()
    {
        return _diagonalSquared;
    }

    void SetDiagonalSquared(float diagonalSquared)
    {
        _diagonalSquared = diagonalSquared;
    }

    /// <summary>
    /// Approximates value raised to exponent by reading the high 32 bits of the double and scaling
    /// their distance from a fixed constant by the exponent. The result goes back into the high
    /// word of bits, which is then returned as a double. The low word is not kept, so the result is
    /// only approximate.
    /// </summary>
    public static double FastPow(double value, double exponent)
    {
        DoubleBits bits = new DoubleBits(value);
        int high = (int)(bits.Bits >> 32);
        int result = (int)(exponent * (high - 1072632447) + 1072632447.0);
        bits.Reuse((long)result << 32);
        return bits.Value;
    }

    void Recalculate()
    {
        _bounds = new Bounds(GetFirst().Bounds.center, GetFirst().Bounds.size);
        _bounds.Encapsulate(GetSecond().Bounds);

        // A pair with a locked node gets cost float.MaxValue so it sorts after every unlocked
        // pair. Volume and diagonal are not updated in this branch and keep their previous values,
        // which are zero for a new pair.
        if (GetFirst().IsLocked || GetSecond().IsLocked)
        {
            SetCost(float.MaxValue);
        }
        else
        {
            float childVolume = GetFirst().Volume + GetSecond().Volume;

            SetVolume(_bounds.size.x * _bounds.size.y * _bounds.size.z);
            SetDiagonalSquared((_bounds.max - _bounds.min).sqrMagnitude);

            float volume = GetVolume();
            double diagonalSquared = GetDiagonalSquared();

            Bounds contextBounds = _context.bounds;
            float contextDiagonalSquared = (contextBounds.max - contextBounds.min).sqrMagnitude;
            float contextVolume = contextBounds.size.x * contextBounds.size.y * contextBounds.size.z;

            // Wasted volume is the empty space in the combined box as a fraction of the context
            // volume; only positive values are cube-rooted, and zero or negative values pass
            // through unchanged.
            double wastedVolume = (volume - childVolume) / contextVolume;
            if (wastedVolume > double.Epsilon)
            {
                wastedVolume = FastPow(wastedVolume, 1.0 / 3.0);
            }

            double diagonalRatio = Math.Sqrt(diagonalSquared / contextDiagonalSquared);
            // Example: a combined diagonal half the context's gives ratio 0.5, worth 5; a waste of
            // 0.125 cube-roots to about 0.5, worth 2.5; the cost is about 7.5.
            SetCost(diagonalRatio * 10d + wastedVolume * 5d);
        }
    }

    /// <summary>
    /// Can re-pair an existing instance with new nodes; the id stays the same while bounds and cost
    /// are recomputed.
    /// </summary>
    public void Initialize(CollisionNode first, CollisionNode second)
    {
        SetFirst(first);
        SetSecond(second);
        Recalculate();
    }

    /// <summary>
    /// Lower cost sorts first; for equal costs the lower id comes first, and 0 is returned only
    /// when both sides have the same id.
    /// </summary>
    public int CompareTo(CollisionPair other)
    {
        if (GetCost() < other.GetCost())
        {
            return -1;
        }

        if (GetCost() > other.GetCost())
        {
            return 1;
        }

        if (_id == other._id)
        {
            return 0;
        }

        if (_id > other._id)
        {
            return 1;
        }

        return -1;
    }
}
