/*
 * Keeps the tournament bar in step with the rating list. Each change renumbers the players, fills
 * one container per position and scrolls to the local player's row. Avatars are loaded through the
 * REST service and cached per user. A null entry marks a request in flight, so each user is
 * fetched at most once while this mediator lives.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using strange.extensions.mediation.impl;
using UnityEngine;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.service.restservice;

namespace com.telrania.zonk.king.view.gameplay.tournament.round.components
{
    public class TournamentBarMediator : Mediator
    {
        [Inject]
        public IRestService Rest { get; set; }

        [Inject]
        public ITournamentGameplayModel TournamentModel { get; set; }

        [Inject]
        public TournamentBar View { get; set; }

        private readonly IDictionary<User, Texture2D> _userImageCache = new Dictionary<User, Texture2D>();

        public override void OnRegister()
        {
            TournamentModel.RatingListChanged += OnRatingListChanged;
        }

        public override void OnRemove()
        {
            TournamentModel.RatingListChanged -= OnRatingListChanged;
        }

        public void OnRatingListChanged(IEnumerable<IPlayerRating> players)
        {
            // Uses the list as given when it already is one; otherwise it copies the sequence once
            // so it can be indexed.
            IList<IPlayerRating> playerList = players as IList<IPlayerRating>
                                              ?? players.ToList();

            for (int i = 0; i < playerList.Count; i++)
            {
                IPlayerRating player = playerList[i];
                // Places are zero-based list positions, and the player info adds one for display,
                // so index 0 shows as 1.
                player.Place = i;

                if (player.User.IsItMe)
                {
                    // Scrolls before the container is filled. No scroll happens if the local
                    // player is not in the list.
                    View.ScrollToPlayer(i);
                }

                TournamentPlayerInfo container = View.GetPlayerContainer(i);
                container.SetPlayer(player);

                UpdateImage(player, container);
            }
        }

        private void UpdateImage(IPlayerRating player, TournamentPlayerInfo container)
        {
            Texture2D texture;

            // A cached null means the download is still pending or returned nothing, so the
            // container keeps its current image.
            if (_userImageCache.TryGetValue(player.User, out texture))
            {
                if (texture != null)
                {
                    container.SetImage(texture);
                }
            }
            else
            {
                // The placeholder goes in before the request, so a list change that arrives before
                // the download finishes does not start a second one.
                _userImageCache.Add(player.User, null);

                Rest.GetTexture(player.Image, t => PlayerImageLoaded(player.User, t));
            }
        }

        private void PlayerImageLoaded(User user, Texture2D texture)
        {
            _userImageCache[user] = texture;

            // Rows may have moved while the image was loading, so the container is found by its
            // current user rather than by the old index. Only the first match is updated.
            for (int i = 0; i < View.ContainerCount; i++)
            {
                TournamentPlayerInfo container = View.GetPlayerContainer(i);

                if (container.Player.User != user)
                {
                    continue;
                }

                container.SetImage(texture);
                break;
            }
        }
    }
}
