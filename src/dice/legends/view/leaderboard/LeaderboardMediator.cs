/*
 * Drives the leaderboard dialog: it chooses which player ids to request, dispatches
 * GetLeaderBoardCommand on the cross-context dispatcher, and hands the model's returned list to
 * the view. The friends filter uses the local user's social friends, loading them only when they
 * are not loaded yet, and requests their ids. The other filter requests with an empty id list. On
 * a platform other than Facebook, or with no friends, the friends filter shows the view's logo
 * instead of a list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.leaderboard.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.common;
using Facebook.Unity;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.view.leaderboard {
    public class LeaderboardMediator : Mediator {

        [Inject]
        public LeaderboardView View { get; set; }

        [Inject]
        public ILeaderboardModel Model { get; set; }

        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void OnRegister() {
            base.OnRegister();
            Model.GotList += OnModelGotList;
            View.FilterChanged += UpdateList;
            View.Invite += OnFbInvite;
            View.Facebook += OnFbConnect;
            // Invites are enabled only on Facebook. The view turns a press on the invite button
            // into Invite or Facebook depending on this state.
            View.SetInviteEnabled(PlatformProxy.ActivePlatformType == PlatformType.Facebook);
            // Loads the list for whichever toggle is on at registration; later changes arrive
            // through FilterChanged.
            UpdateList(View.FriendsOnly);
        }


        public override void OnRemove() {
            base.OnRemove();
            View.Invite -= OnFbInvite;
            View.Facebook -= OnFbConnect;
            Model.GotList -= OnModelGotList;
            View.FilterChanged -= UpdateList;
        }

        private void OnFbConnect() {
            // The dialog is hidden before the login command runs, and the trigger marks the
            // leaderboard as the source.
            View.Hide() ;
            Dispatcher.Dispatch(typeof (FbLoginCommand),FacebookConnectFsm.FbTrigger.FireLeaderboard);
        }

        private void OnFbInvite() {
            Dispatcher.Dispatch(typeof (FbInviteFriends), new FbInviteFriends.Settings("leaderBoard"));
        }

        private void UpdateList(bool friends) {
            if (friends) {
                if (PlatformProxy.ActivePlatformType == PlatformType.Facebook) {
                    View.SetLogoVisible(false);
                    View.ShowPreloader(true);
                    // friends is null until LoadFriends has run, so an already loaded array is
                    // reused rather than fetched again.
                    if (SocialPlatform.localUser.friends == null) {
                        SocialPlatform.localUser.LoadFriends(GotFriends);
                    } else {
                        GotFriends(true);
                    }
                } else {
                    // Outside Facebook no command is dispatched; only the logo is shown, and the
                    // preloader is left as it was.
                    View.SetLogoVisible(true);
                }
            } else {
                View.ShowPreloader(true);
                View.SetLogoVisible(false);
                SendCommand(new IUserProfile[0]);
            }
        }
        
        private void GotFriends(bool success) {
            // A failed load or zero friends stops the spinner and shows the logo without
            // dispatching a command.
            if (success && SocialPlatform.localUser.friends.Length > 0) {
                // In this branch success is true, so the local user's friends are always the ones
                // used.
                var friends = success ? SocialPlatform.localUser.friends : new IUserProfile[0];
                SendCommand(friends);
            } else {
                View.ShowPreloader(false);
                View.SetLogoVisible(true);
            }
        }

        private void SendCommand(IEnumerable<IUserProfile> friends) {
	        // Only the ids travel, wrapped in an ArrayList as the dispatch payload; three friends
	        // give a three-element list of ids.
	        var list = new ArrayList(friends.Select(f => f.id).ToList());
            Dispatcher.Dispatch(typeof (GetLeaderBoardCommand), list);
        }

        private void OnModelGotList(IList<LeaderBoard> list) {
            View.ShowPreloader(false);
            View.SetList(list);
        }
    }
}
