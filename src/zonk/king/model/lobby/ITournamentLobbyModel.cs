/*
 * Tournament lobby state: the round templates on offer, the selected round and the top players.
 * SetRoundTemplates and SetTopPlayers take new lists, and each list has its own change event.
 * CurrentRound has no change event, so code that needs the selected round must read it directly.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.zonk.king.model.lobby {
    public interface ITournamentLobbyModel {
        event Action<IEnumerable<RoundTemplate>> RoundTemplatesChanged;
        event Action<IEnumerable<UserRating>> TopPlayersChanged;

        RoundTemplate CurrentRound { get; }
        void SelectRound(RoundTemplate round);
        IEnumerable<RoundTemplate> RoundTemplates { get; }
        IEnumerable<UserRating> TopPlayers { get; }

        void SetRoundTemplates(IEnumerable<RoundTemplate> templates);
        void SetTopPlayers(IEnumerable<UserRating> players);
    }
}
