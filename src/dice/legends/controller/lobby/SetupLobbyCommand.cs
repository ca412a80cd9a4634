/*
 * Asks the server for the template index that matches the current user level. It then stores the
 * total template count and makes that index the lobby's scroll position. The command stays
 * retained until the response arrives and is released inside the callback.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.service.network.api;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby
{
    public class SetupLobbyCommand : EventCommand
    {
        [Inject] public ILobbyModel LobbyModel { private get; set; }
        [Inject] public IUserModel UserModel { private get; set; }
        [Inject] public IGameServer GameServer { private get; set; }
        
        public override void Execute()
        {
            Retain();
            
            GameServer.SendRequest<UserGameTemplateIndexRequest, UserGameTemplateIndexResponse>(
                ServiceType.LOBBY, 
                new UserGameTemplateIndexRequest(UserModel.Level), 
                response =>{
                    LobbyModel.SetTemplateCount(response.TotalSize);
                    // StartLobbyCommand dispatches this scroll position when the tutorial has
                    // already been passed.
                    LobbyModel.ScrollPosition = response.TemplateIndex;
                    Release();
                });
        }
    }
}
