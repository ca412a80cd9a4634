/*
 * States of the gameplay state machine: matchmaking, entrance, gameplay, observe, turn, farkle,
 * finish and synchronization.
 */
namespace com.telrania.zonk.king.model.game.api {
    public enum GameplayState {
        Matchmaking,
        Entrance,
        Gameplay,
        Observe,
        Turn,
        Farkle,
        Finish,
        Synchronization
    }
}
