/*
 * Enumerations naming the game's scenes and the one preloader event, a loading error.
 */
using UnityEngine;

namespace com.telrania.dice.legends {

    public enum Scene {
        Preloader, Loading, Lobby, HeadToHeadGameplay, TournamentGameplay, JackpotGameplay,
        HeadToHeadLobby, TournamentLobby, TutorialJackpotGameplay, Login, Debug
    }

    public enum PreloaderEvent {
        LoadingError
    }
}
