/*
 * Identifiers for the popups and panels the UI can open: user profiles and settings, dialogs,
 * error, maintenance and simple popups, a countdown timer, win, lose and end-of-round popups per
 * game mode, megabonus, gifts, leaderboard, payment and purchase success, waiting for an opponent,
 * a context menu, the Fb connect flow, help and about.
 */
namespace com.telrania.dice.legends.view.common.widgets {
    public enum Widget {
        UserProfile,
        IngameUserProfile,
        Settings,
        Dialog,
        ErrorPopup,
        MaintenancePopup,
        CountdownTimer,
        SimplePopup,
        WinHeadToHeadPopup,
        LoseHeadToHeadPopup,
        WinJackpotPopup,
        LoseJackpotPopup,
        EndTournamentRoundPopup,
        FinishTournamentIngamePopup,
        EndJackpotRoundDialog,
        FinishJackpotTutorialPopup,
        MegabonusPopup,
        GiftsPopup,
        LeaderboardPopup,
        PaymentPage,
        PurchaseSuccess,
        WaitingOpponent,
        ContextMenu,
        FbConnect,
        FbSuccess,
        FbReminder,
        HelpPopup,
        AboutPopup,
    }
}
