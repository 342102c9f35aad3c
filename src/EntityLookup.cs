using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root GameObject of each entity, per target type, and the entity id of each root.
/// </summary>
sealed class EntityLookup
{
    readonly Dictionary<TargetType, Dictionary<int, GameObject>> _roots = new Dictionary<TargetType, Dictionary<int, GameObject>>(new TargetTypeComparer());
    readonly Dictionary<TargetType, Dictionary<GameObject, int>> _ids = new Dictionary<TargetType, Dictionary<GameObject, int>>(new TargetTypeComparer());

    public void RegisterRoot(TargetType targetType, int id, GameObject root)
    {
        if (!_roots.ContainsKey(targetType))
        {
            _roots[targetType] = new Dictionary<int, GameObject>();
            _ids[targetType] = new Dictionary<GameObject, int>();
        }
        _roots[targetType][id] = root;
        _ids[targetType][root] = id;
    }

    public bool HasEntity(TargetType targetType, int id)
    {
        Dictionary<int, GameObject> roots;
        return _roots.TryGetValue(targetType, out roots) && roots.ContainsKey(id);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that was never registered.
    /// </summary>
    public GameObject GetGameObject(TargetType targetType, int id)
    {
        return _roots[targetType][id];
    }

    public bool CheckGameObjectType(TargetType targetType, GameObject root)
    {
        Dictionary<GameObject, int> ids;
        return root != null && _ids.TryGetValue(targetType, out ids) && ids.ContainsKey(root);
    }

    /// <summary>
    /// The id a root was registered under; throws KeyNotFoundException for any other object.
    /// </summary>
    public int CalculateAssetID(TargetType targetType, GameObject root)
    {
        return _ids[targetType][root];
    }
}
