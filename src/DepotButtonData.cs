/*
 * Holds a depot button's screen position, tech node path index and tech node index, all as private
 * fields.
 */
using UnityEngine;

public struct DepotButtonData
{
  private Vector2 DepotScreenPosition;
  private int TechNodePathIndex;
  private int TechNodeIndex;
}
