/*
 * Keeps the lobby user bar in step with the user model and handles its three buttons. OnRegister
 * subscribes to profile progress pushes from the game server, to five model events and to the
 * view's click events, then fills the bar from the current model values. OnRemove undoes each of
 * these subscriptions. A progress push is written into the model, and the bar changes only through
 * the model event handlers.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.view.lobby.userbar;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using com.telrania.zonk.king.service.network.api;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.service.userservice.platform.facebook;

namespace com.telrania.dice.legends.view.lobby.userbar
{
  public class UserBarMediator : EventMediator
  {
    [Inject]
    public UserBar View { get; set; }

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public IUserModel UserModel { get; set; }

    [Inject]
    public ISocialPlatformProxy SocialPlatform { get; set; }

    [Inject]
    public IAssetRegistry PopupAssetRegistry { get; set; }

    [Inject]
    public Signal<PopupData> ShowPopupSignal { get; set; }

    override public void OnRegister()
    {
      GameServer.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, OnProgressChanged);

      UserModel.BalanceChanged += OnBalanceChanged;
      UserModel.ExpirienceChanged += OnExpirienceChanged;
      UserModel.ProfileChanged += OnProfileChanged;
      UserModel.LevelChanged += OnLevelChanged;
      // Subscribed with the view method itself, so the removal in OnRemove, which names the same
      // method, matches this delegate.
      UserModel.ImageChanged += View.SetImage;
      // An image loaded before registration raises no event, so it is applied here; a null image
      // leaves the bar's picture as it is.
      if (UserModel.Image != null) View.SetImage(UserModel.Image);

      View.ProfileButtonClick += OnProfileClick;
      View.GetChipsButtonClick += OnGetChipsClick;
      View.FbConnectButtonClick += OnFbConnectClick;

      View.SetLevel(UserModel.Level);
      View.SetChips(UserModel.CoinsBalance);
      View.SetProgress(UserModel.LevelProgress);
      // At registration the connect button shows for every platform other than Facebook, including
      // Guest.
      View.SetFbButtonVisible(SocialPlatform.ActivePlatformType != PlatformType.Facebook);
    }

    override public void OnRemove()
    {
      GameServer.RemoveResponseHandler<ProgressDataPush>(ServiceType.PROFILE, OnProgressChanged);

      UserModel.BalanceChanged -= OnBalanceChanged;
      UserModel.ExpirienceChanged -= OnExpirienceChanged;
      UserModel.ProfileChanged -= OnProfileChanged;
      UserModel.LevelChanged -= OnLevelChanged;
      UserModel.ImageChanged -= View.SetImage;

      View.ProfileButtonClick -= OnProfileClick;
      View.GetChipsButtonClick -= OnGetChipsClick;
      View.FbConnectButtonClick -= OnFbConnectClick;
    }

    private void OnProfileClick()
    {
      ShowPopupSignal.Dispatch(new PopupData(Widget.UserProfile, PopupAssetRegistry));
    }

    private void OnGetChipsClick()
    {
      ShowPopupSignal.Dispatch(new PopupData(Widget.PaymentPage, PopupAssetRegistry));
    }

    private void OnFbConnectClick()
    {
      // Sends the FbLoginCommand event through the mediator's own dispatcher, with the FireAvatar
      // trigger as its payload.
      dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireAvatar);
    }

    private void OnProfileChanged(IUserModel userModel)
    {
      // After a profile change the button is shown only while the platform is Guest.
      View.SetFbButtonVisible(SocialPlatform.ActivePlatformType == PlatformType.Guest);
    }

    private void OnExpirienceChanged(long expirience)
    {
      // The event value is ignored; the bar shows the model's LevelProgress fraction instead.
      View.SetProgress(UserModel.LevelProgress);
    }

    private void OnProgressChanged(ProgressDataPush response)
    {
      UserModel.CoinsBalance = response.UserBalance.Chips;
      // Balance, progress and level are copied into the model in this order; the view is not
      // touched here.
      UserModel.SetLevelProgress(response.UserBalance.Experience, response.PreviousExperience, response.NextExperience);
      UserModel.Level = response.UserBalance.Level;
    }


    private void OnLevelChanged(int level)
    {
      View.SetLevel(level);
    }

    private void OnBalanceChanged(double userBalance)
    {
      View.SetChips(userBalance);
    }
  }
}
