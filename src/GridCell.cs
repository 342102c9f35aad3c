using UnityEngine;

/// <summary>
/// One occupied cell of a machine grid. A root cell sits at its cube's own coordinate; a
/// connection cell stores the coordinate of the cube that owns it.
/// </summary>
public sealed class GridCell
{
    readonly GameObject _gameObject;
    readonly EquipmentItem _item;
    readonly Byte3 _position;
    readonly bool _isRoot;

    public GridCell(GameObject gameObject, EquipmentItem item, Byte3 position, bool isRoot)
    {
        _gameObject = gameObject;
        _item = item;
        _position = position;
        _isRoot = isRoot;
    }

    public GameObject GetGameObject()
    {
        return _gameObject;
    }

    public EquipmentItem GetItem()
    {
        return _item;
    }

    /// <summary>
    /// The coordinate of the owning cube.
    /// </summary>
    public Byte3 GetPosition()
    {
        return _position;
    }

    /// <summary>
    /// True for the cube's root cell, false for its connection cells.
    /// </summary>
    public bool IsRoot()
    {
        return _isRoot;
    }
}
