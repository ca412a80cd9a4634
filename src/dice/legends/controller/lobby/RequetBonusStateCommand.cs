/*
 * Asks the bonus service to request the bonus state. The command holds no state and handles no
 * reply, so it completes as soon as Execute returns.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby
{
    public class RequetBonusStateCommand : Command
    {
        [Inject] public IBonusService BonusService { private get; set; }
        
        public override void Execute()
        {
            BonusService.RequestBonusState();
        }
    }
}
