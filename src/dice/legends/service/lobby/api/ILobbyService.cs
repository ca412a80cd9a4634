using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.lobby.api {
    /// <summary>
    /// Pages through the game templates and raises GamesUnlocked with each batch that becomes
    /// available.
    /// </summary>
    public interface ILobbyService {
        event Action<IEnumerable<GameTemplate>> GamesUnlocked;
        /// <summary>
        /// The page index and pageSize together give the range of templates requested.
        /// </summary>
        void RequestTemplateRange(int page, int pageSize);
        void SelectGame(GameTemplate template);
    }
}
