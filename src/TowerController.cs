using System.Collections.Generic;

/// <summary>
/// What the HUD shows of the towers: the team owning each destroyed tower, and the last tower
/// count and level with whether each was a gain or a loss.
/// </summary>
internal sealed class TowerController
{
    readonly Dictionary<int, int> _towerOwnerTeams = new Dictionary<int, int>();
    int _towerCount;
    bool _towerCountGained;
    int _towerLevel;
    bool _towerLevelGained;

    public void TowerDestroyed(int towerId, int ownerTeam, bool towerCountChanged)
    {
        _towerOwnerTeams[towerId] = ownerTeam;
    }

    public void UpdateTowerCount(int count, bool gained)
    {
        _towerCount = count;
        _towerCountGained = gained;
    }

    public void UpdateTowerLevel(int level, bool gained)
    {
        _towerLevel = level;
        _towerLevelGained = gained;
    }
}
