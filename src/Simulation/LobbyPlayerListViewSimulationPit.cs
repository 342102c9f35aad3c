/*
 * Fills a lobby player list by placing each incoming player in either the local team list or the
 * enemy list and colouring the entry. The colour depends on the player's group (the local player,
 * a teammate or an opponent) and on whether the injected name container already holds a name for
 * that id, giving six possible colours. IsMe and IsMyTeam from the base view choose the group.
 */
using Svelto.IoC;

namespace Simulation
{
    public sealed class LobbyPlayerListViewSimulationPit : LobbyPlayerListView
    {
        [Inject]
        internal PlayerNameContainer playerNamesContainer
        {
            private get
            {
                return _playerNamesContainer;
            }
            set
            {
                _playerNamesContainer = value;
            }
        }

        /// <summary>
        /// Backing field set by injection; AddPlayer reads it for every player, so injection must
        /// happen before the first call.
        /// </summary>
        PlayerNameContainer _playerNamesContainer;

        #region monobehaviour

        internal override void AddPlayer(ConfigEntry player, int shipIndex, int shipCount)
        {
            bool isMe = IsMe(player.id);
            bool isTeam = IsMyTeam(player.team);
            // Teammates and opponents get this filtered name, while the local player's own entry
            // below is added with the raw player.name.
            string name = profanityFilter.Filter(player.name);

            if (isMe)
            {
                myTeam.AddPlayer(player, player.name, shipIndex, shipCount);
                // Example: if the container has this id, the entry gets mePresentColour, otherwise
                // meAbsentColour; the same present/absent split repeats for teammates and enemies.
                if (playerNamesContainer.HasName(player.id))
                {
                    myTeam.SetPlayerColour(player.id, mePresentColour, player.isWaitingPlayer, isMe);
                }
                else
                {
                    myTeam.SetPlayerColour(player.id, meAbsentColour, player.isWaitingPlayer, isMe);
                }
            }
            else if (isTeam)
            {
                myTeam.AddPlayer(player, name, shipIndex, shipCount);
                if (playerNamesContainer.HasName(player.id))
                {
                    myTeam.SetPlayerColour(player.id, teamPresentColour, player.isWaitingPlayer, isMe);
                }
                else
                {
                    myTeam.SetPlayerColour(player.id, teamAbsentColour, player.isWaitingPlayer, isMe);
                }
            }
            else
            {
                enemyTeam.AddPlayer(player, name, shipIndex, shipCount);
                if (playerNamesContainer.HasName(player.id))
                {
                    enemyTeam.SetPlayerColour(player.id, enemyPresentColour, player.isWaitingPlayer, isMe);
                }
                else
                {
                    enemyTeam.SetPlayerColour(player.id, enemyAbsentColour, player.isWaitingPlayer, isMe);
                }
            }
        }

        protected override void UpdatePremiumSummaryPanel(bool first)
        {
        }
        #endregion
    }
}
