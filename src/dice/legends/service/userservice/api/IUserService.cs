/*
 * Creates, looks up and removes user models for Sfs2X User objects. A model can be built from the
 * User alone or with profile fields and statistics. Lookup uses the Try pattern, and
 * UpdateUserProfile refreshes the profile.
 */
using Sfs2X.Entities;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.service.userservice.api {
    public interface IUserService {

        IUserModel CreateUserModel(User user, string snId, string userName, int level, string imageUrl, UserStatistic statistic);

        IUserModel CreateUserModel(User user);

        bool TryGetUserModel(User user, out IUserModel model);

        void RemoveUserModel(User user);

        void UpdateUserProfile();
    }
}
