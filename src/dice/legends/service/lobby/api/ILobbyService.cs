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
        /// Requests the count templates from index on, page by page.
        /// </summary>
        void RequestTemplateRange(int index, int count);
        void SelectGame(GameTemplate template);
    }
}
