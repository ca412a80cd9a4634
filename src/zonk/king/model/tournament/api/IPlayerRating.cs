/*
 * Declares one player's tournament standing, tied to a server user, with change events for score
 * and place.
 */
using System;
using Sfs2X.Entities;

namespace com.telrania.zonk.king.model.tournament.api
{
    public interface IPlayerRating
    {
        event Action<int> ScoreChanged;
        event Action<int> PlaceChanged;

        User User { get; }
        string Name { get; }
        string Image { get; }
        int Score { get; }
        int Round { get; }
        int Place { get; set; }

        void Dispose();
    }
}
