using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The lobby's player lists, my team's and the enemy's, with the colours of the local player,
/// teammates and enemies, each as present (name arrived) or absent.
/// </summary>
public abstract class LobbyPlayerListView : MonoBehaviour
{
    [SerializeField]
    protected LobbyTeamList myTeam;
    [SerializeField]
    protected LobbyTeamList enemyTeam;
    [SerializeField]
    protected ProfanityFilter profanityFilter = new ProfanityFilter();
    [SerializeField]
    protected Color mePresentColour;
    [SerializeField]
    protected Color meAbsentColour;
    [SerializeField]
    protected Color teamPresentColour;
    [SerializeField]
    protected Color teamAbsentColour;
    [SerializeField]
    protected Color enemyPresentColour;
    [SerializeField]
    protected Color enemyAbsentColour;

    [Inject]
    internal IPlayerIdentity PlayerIdentity { private get; set; }

    internal abstract void AddPlayer(ConfigEntry player, int shipIndex, int shipCount);

    protected abstract void UpdatePremiumSummaryPanel(bool first);

    protected bool IsMe(int playerId)
    {
        return playerId == PlayerIdentity.GetPlayerId();
    }

    protected bool IsMyTeam(int team)
    {
        return team == PlayerIdentity.GetTeamId();
    }
}
