using UnityEngine;

/// <summary>
/// Where the local team's base and the enemy base stand.
/// </summary>
internal sealed class BaseStateController
{
    Vector3 _ownBasePosition;
    Vector3 _enemyBasePosition;

    public void SetBasePosition(Vector3 position, bool isOwnTeam)
    {
        if (isOwnTeam)
            _ownBasePosition = position;
        else
            _enemyBasePosition = position;
    }
}
