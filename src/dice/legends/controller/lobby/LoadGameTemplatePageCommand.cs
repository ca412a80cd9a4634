/*
 * Asks the game server for one page of game templates and writes them into the lobby model at the
 * matching offset. The page size is kept in a field because the response handler needs it to turn
 * the returned page number into a start index.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.zonk.king.service.network.api;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby
{
    public class LoadGameTemplatePageCommand : EventCommand
    {
        public struct Args
        {
            public readonly int Page;
            public readonly int PageSize;
            
            public Args(int page, int pageSize)
            {
                Page = page;
                PageSize = pageSize;
            }
        }
        [Inject]
        public IGameServer GameServer { private get; set; }
        [Inject]
        public ILobbyModel LobbyModel { private get; set; }

        private int _pageSize;

        public override void Execute()
        {
            Retain();
            var args = (Args) evt.data;
            _pageSize = args.PageSize;
            
            GameServer.SendRequest<GameTemplatePageRequest, GameTemplatePageResponse>(
                ServiceType.LOBBY,
                new GameTemplatePageRequest(args.Page, args.PageSize),
                OnResponse);
        }

        private void OnResponse(GameTemplatePageResponse response)
        {
            // The offset uses the page number echoed in the response, not the one requested.
            // Example: page 3 with a page size of 20 stores the templates starting at index 60.
            LobbyModel.SetTemplateRange(response.Page * _pageSize, response.GameTemplates);
            Release();
        }
    }
}
