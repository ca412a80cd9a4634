/*
 * Holds tournament lobby data: the round templates and top players, each stored as given and
 * announced through its event when set, plus the selected round.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.zonk.king.model.lobby
{
    public class TournamentLobbyModel : ITournamentLobbyModel
    {
        public event Action<IEnumerable<RoundTemplate>> RoundTemplatesChanged;
        public event Action<IEnumerable<UserRating>> TopPlayersChanged;

        public RoundTemplate CurrentRound { get; private set; }
        /// <summary>
        /// Sets the round without raising an event and without checking it against RoundTemplates.
        /// </summary>
        public void SelectRound(RoundTemplate round)
        {
            CurrentRound = round;
        }

        public IEnumerable<RoundTemplate> RoundTemplates { get; private set; }
        public IEnumerable<UserRating> TopPlayers { get; private set; }

        public void SetRoundTemplates(IEnumerable<RoundTemplate> templates)
        {
            // Stored without copying, so a lazy sequence is re-run by each consumer that
            // enumerates it.
            RoundTemplates = templates;

            if(RoundTemplatesChanged != null)
                RoundTemplatesChanged(RoundTemplates);
        }

        public void SetTopPlayers(IEnumerable<UserRating> players)
        {
            TopPlayers = players;

            if (TopPlayersChanged != null)
                TopPlayersChanged(TopPlayers);
        }
    }
}
