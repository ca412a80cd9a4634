/*
 * Holds the chosen H2H opponent, with OpponentChanged as its event.
 */
using System;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.zonk.king.model.lobby.api {
    public interface IH2HLobbyModel {
        event Action<IUserModel> OpponentChanged;
        IUserModel Opponent { get; }
        void SetOpponent(IUserModel model);
    }
}
