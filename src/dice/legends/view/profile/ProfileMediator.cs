using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.profile {
    /// <summary>
    /// Fills the profile popup from the user model and follows its changes while open.
    /// </summary>
    public class ProfileMediator : Mediator {
        [Inject]
        public ProfileView View { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        public override void OnRegister() {
            GoogleAnalytics.Client.SendScreenHit("Window_Profile");
            // The removal in OnRemove matches this because two method-group delegates of the same
            // view and method compare equal.
            UserModel.ImageChanged += View.SetImage;
            UserModel.StatisticChanged += OnStatisticChanged;
            View.SetUser(UserModel.Name, UserModel.Level, UserModel.CoinsBalance);
            // A null image is skipped, so the avatar keeps its picture. Passing null to SetImage
            // would clear it.
            if (UserModel.Image != null) View.SetImage(UserModel.Image);
            // The first statistic goes through the same null check as later changes.
            OnStatisticChanged(UserModel.Statistic);
        }

        public override void OnRemove() {
            UserModel.ImageChanged -= View.SetImage;
            UserModel.StatisticChanged -= OnStatisticChanged;
        }

        private void OnStatisticChanged(UserStatistic statistic) {
            if (statistic != null) View.SetStatistic(statistic);
        }
    }
}
