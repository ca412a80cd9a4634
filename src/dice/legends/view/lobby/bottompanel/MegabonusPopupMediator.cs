/*
 * Sends a Google Analytics screen hit named Popup_Megabonus each time this mediator registers.
 */
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class MegabonusPopupMediator : Mediator
    {
        public override void OnRegister()
        {
            GoogleAnalytics.Client.SendScreenHit("Popup_Megabonus");
        }
    }
}
