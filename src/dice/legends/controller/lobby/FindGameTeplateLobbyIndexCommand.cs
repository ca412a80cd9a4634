/*
 * Finds the position of a game template in the lobby's template list, loading further pages until
 * the lobby model can report it. If the model already knows the index, Execute answers at once.
 * Otherwise it retains the command, listens for TemplateRangeLoaded and requests the page after
 * the highest page requested so far. Each loaded range triggers another lookup. Paging continues
 * until the index is found or every page implied by TemplateCount has been requested; then the
 * command unsubscribes and releases.
 */
using System;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.util;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby
{
    public class FindGameTeplateLobbyIndexCommand : EventCommand
    {
        public struct Args
        {
            public readonly int PageSize;
            public readonly GameTemplate Template;
            public readonly Action<int> OnComplete;
            
            public Args (GameTemplate template, int pageSize, Action<int> onComplete)
            {
                Template = template;
                PageSize = pageSize;
                OnComplete = onComplete;
            }
        }
        
        [Inject]
        public ILobbyModel LobbyModel { private get; set; }

        [Inject]
        public ILobbyService LobbyService { private get; set; }


        private GameTemplate _template;
        private int _pageSize;
        private Action<int> _onComplete;

        public override void Execute()
        {
            // evt.data must be a boxed Args; any other value makes this cast throw before anything
            // else happens.
            var args = (Args) evt.data;
            _template = args.Template;
            _pageSize = args.PageSize;
            _onComplete = args.OnComplete;

            int index;
            if(LobbyModel.TryGetTemplateIndex(_template, out index))
            {
                _onComplete(index);
                return;
            }
            
            // Retain keeps the command alive past Execute while pages load. The known-index path
            // returns before this point, so it leaves nothing to release.
            Retain();
            LobbyModel.TemplateRangeLoaded += OnTemplateRangeLoaded;
            RequestNextPage();
            
        }

        private void RequestNextPage ()
        {
            // RequestedPages must hold at least one page here, since Max on an empty sequence
            // throws. Example: with pages {0, 1} and a page size of 20, this asks for 20 templates
            // starting at offset 40.
            var page = LobbyModel.RequestedPages.Max () + 1;
            LobbyService.RequestTemplateRange (page * _pageSize, _pageSize);
        }

        private void OnTemplateRangeLoaded ()
        {
            int index;
            if(LobbyModel.TryGetTemplateIndex(_template, out index)) {
                _onComplete(index);
            } else {
                // Example: 45 templates at 20 per page gives 2.25, which rounds up to 3 pages.
                var maxPage = Mathf.CeilToInt(LobbyModel.TemplateCount/(float)_pageSize);
                if(LobbyModel.RequestedPages.Count < maxPage) {
                    RequestNextPage();
                    return;
                }
            }

            // This point is reached either when the index is found or when every page has been
            // requested. In the second case onComplete is never called.
            LobbyModel.TemplateRangeLoaded -= OnTemplateRangeLoaded;
            Release();
        }
    }
}
