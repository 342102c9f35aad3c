/*
 * Supplies an origin and a direction as Vector3 values.
 */
using UnityEngine;

internal interface IVectorSource
{
    Vector3 GetOrigin();
    Vector3 GetDirection();
}
