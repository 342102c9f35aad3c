using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which tower and base roots show the enemy effects.
/// </summary>
internal sealed class TowerEffects
{
    readonly HashSet<GameObject> _enemyRoots = new HashSet<GameObject>();

    public void SetEnemy(bool isEnemy, GameObject root)
    {
        if (isEnemy)
            _enemyRoots.Add(root);
        else
            _enemyRoots.Remove(root);
    }
}
