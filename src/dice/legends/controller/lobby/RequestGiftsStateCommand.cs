/*
 * Asks the gift service to fetch the gift list. The command waits for nothing and handles no
 * result, so it finishes as soon as Execute returns.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby
{
    public class RequestGiftsStateCommand : Command
    {
        [Inject] public IGiftService GiftsService { private get; set; }
        
        public override void Execute()
        {
            GiftsService.GetList();
        }
    }
}
