/*
 * Extends the gameplay model with a game template and a list of player ratings, raising events
 * when the template is set or the ratings change.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.tournament.api
{
    public interface ITournamentGameplayModel : IGameplayModel
    {
        event Action<GameTemplate> GameTemplateChanged;
        event Action<IEnumerable<IPlayerRating>> RatingListChanged;

        GameTemplate GameTemplate { get; }

        void SetGameTemplate(GameTemplate template);
    }
}
