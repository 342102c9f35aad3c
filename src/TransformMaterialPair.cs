/*
 * Pairs a Unity Transform with a Material.
 */
using UnityEngine;

internal struct TransformMaterialPair
{
    public Transform transform;
    public Material material;
}
