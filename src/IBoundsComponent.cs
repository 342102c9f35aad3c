/*
 * Declares a bounds object that reports its bounds, collision pairs, volume and surface area. It
 * also has a modified flag, closed and frozen checks, a path to get and set, recalculation, and
 * two methods that duplicate it.
 */
using System.Collections.Generic;
using UnityEngine;

internal interface IBoundsComponent
{
    Bounds GetBounds();
    List<CollisionPair> GetCollisionPairs();
    double GetVolume();
    bool IsModified();
    void SetModified(bool modified);
    bool IsClosed();
    bool IsFrozen();
    IBoundsComponent Clone();
    float GetSurfaceArea();
    BoundsPath GetPath();
    void SetPath(BoundsPath path);
    IBoundsComponent Copy();
    void Recalculate();
}
