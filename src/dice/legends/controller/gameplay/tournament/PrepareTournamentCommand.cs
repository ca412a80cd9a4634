/*
 * Shows the waiting-for-opponents popup and sends a client-ready request for a tournament game.
 * The request goes out without a response callback and the command releases at once, so nothing
 * here waits for the server or closes the popup.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using WaitingForOpponents = com.telrania.zonk.king.view.common.components.WaitingForOpponents;

namespace com.telrania.dice.legends.controller.gameplay.tournament
{
    public class PrepareTournamentCommand : Command
    {
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject]
        public Signal<Widget> HidePopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        public override void Execute()
        {
            Retain();

            // The popup gets 30, a title, a status line and an empty string, with no screen lock.
            ShowPopupSignal.Dispatch( new PopupData( Widget.WaitingOpponent, PopupAssetRegistry, new WaitingForOpponents.Args(30,"GAME STARTS IN:", "Waiting for other players...", string.Empty), PopupContainer.ScreenLockType.None));
            // With a null callback, any reply to this request is not handled by this command.
            GameServer.SendRequest<ClientReadyRequest>( ServiceType.GAME_PLAY, new ClientReadyRequest(), null );
            // Retain and Release both run inside Execute, so the command completes before Execute
            // returns.
            Release();
        }
    }
}
