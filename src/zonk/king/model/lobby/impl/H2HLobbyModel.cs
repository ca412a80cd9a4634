/*
 * Holds the head-to-head opponent and the gameplay room; only an opponent change raises an event.
 */
using System;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.model.lobby.api;
using Sfs2X.Entities;

namespace com.telrania.zonk.king.model.lobby.impl
{
    public class H2HLobbyModel: IH2HLobbyModel
    {
        public event Action<IUserModel> OpponentChanged;
        public IUserModel Opponent { get; private set; }
        public Room GameplayRoom { get; set; }
        public void SetOpponent(IUserModel model)
        {
            // == on an interface type compares references, so setting the same instance again,
            // including null twice, stays silent.
            if (Opponent == model) return;
            Opponent = model;
            if (OpponentChanged != null)
                OpponentChanged(model);
        }
    }
}
