/*
 * Builds and caches user models for other players, keyed by the SmartFox User, while the local
 * player is always served by the injected UserModel. A model is made either from explicit fields
 * or from the PROFILE user variable's "data" object, and each new model dispatches
 * DownloadUserImageCommand to fetch its avatar. UpdateUserProfile refreshes the local model the
 * same way, from the local user's PROFILE variable.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.controller.common;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.gameplay.common;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using strange.extensions.context.api;
using UnityEngine;

namespace com.telrania.dice.legends.service.userservice.impl {
    public class UserService : IUserService {
        /// <summary>
        /// Cache of created models; TryGetUserModel never reads the local user from it.
        /// </summary>
        private readonly IDictionary<User, IUserModel> _users = new Dictionary<User, IUserModel>();

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher Dispatcher { get; set; }

        /// <summary>
        /// The image download is dispatched before caching. Dictionary.Add throws ArgumentException
        /// if this user already has a model, so RemoveUserModel must run before the model is
        /// recreated.
        /// </summary>
        public IUserModel CreateUserModel(User user, string snId, string name, int level, string imageUrl, UserStatistic statistic) {
            var model = new UserModel {
                User = user,
                Level = level,
                Name = name,
                Statistic = statistic
            };

            model.SetSnProfile(new UnityEngine.SocialPlatforms.Impl.UserProfile(name, snId, false));
            Dispatcher.Dispatch(typeof (DownloadUserImageCommand), new DownloadUserImageCommand.Args(imageUrl, model));

            _users.Add(user, model);

            return model;
        }

        public IUserModel CreateUserModel(User user) {
            // Reads the user's PROFILE variable as an SFS object and takes its "data" class as a
            // ProfileDataResponse; the social id is left empty.
            var userProfile = ((ProfileDataResponse) ((ISFSObject) user.GetVariable(GameUserVariable.PROFILE.ToString()).Value).GetClass("data"));
            return CreateUserModel(user, string.Empty, userProfile.UserProfile.FirstName, userProfile.UserBalance.Level, userProfile.UserProfile.Avatar, userProfile.UserStatistic);
        }

        public bool TryGetUserModel(User user, out IUserModel model) {
            // A null user throws ArgumentNullException instead of being looked up.
            if (user == null) {
                throw new ArgumentNullException("user");
            }

            // Other users come from the cache and return false if absent; the local user always
            // returns true with the injected model.
            if (!user.IsItMe) {
                return _users.TryGetValue(user, out model);
            }

            model = UserModel;
            return true;
        }

        public void RemoveUserModel(User user) {
            _users.Remove(user);
        }

        public void UpdateUserProfile() {
            // The proxy must point at the local user before its PROFILE variable is read.
            UserVariableProxy.User = UserModel.User;
            var profile = ((ProfileDataResponse) UserVariableProxy.GetVariable<ISFSObject>(GameUserVariable.PROFILE).GetClass("data"));
            UserProfile userProfile = profile.UserProfile;
            UserBalance userBalance = profile.UserBalance;
            
            UserModel.SetProfileData(profile.UserId, profile.SessionId, userProfile.FirstName, userBalance, profile.UserStatistic);
            // Sets level progress from the current experience and the previous and next experience
            // thresholds in the profile.
            UserModel.SetLevelProgress(userBalance.Experience, profile.PreviousExperience, profile.NextExperience);

            Dispatcher.Dispatch(typeof(DownloadUserImageCommand), new DownloadUserImageCommand.Args(userProfile.Avatar, UserModel));
        }
    }
}
