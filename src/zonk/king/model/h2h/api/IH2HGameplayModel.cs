/*
 * H2H game model: the base gameplay model plus an opponent set from an Sfs2X User, with events for
 * the opponent connecting and for the current player changing.
 */
using System;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.h2h.api {
    public interface IH2HGameplayModel : IGameplayModel {
        event Action<IPlayerModel> OpponentConnected;
        event Action<IPlayerModel> CurrentPlayerChanged;

        void SetOpponent(Sfs2X.Entities.User user);
    }
}
