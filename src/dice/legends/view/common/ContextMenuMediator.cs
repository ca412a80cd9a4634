/*
 * Mediates the DropdownMenu. It hides the menu and wires its toggles and buttons on register. Each
 * time the menu becomes active, it sets the sound and music toggles from the stored mute flags and
 * shows either Connect or Disconnect according to the active platform. The toggles dispatch the
 * mute signal with an inverted value, since a toggle that is on means the channel is audible. The
 * buttons dispatch Facebook login or logout through the cross-context dispatcher, show the help or
 * about popup, or open the store page, and each one then hides the menu.
 */
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using DataKey = com.telrania.dice.legends.service.persistentstorageproxy.impl.DataKey;

namespace com.telrania.dice.legends.view.common {
	public class ContextMenuMediator : EventMediator {
		[Inject] public IPersistentStorage<DataKey> PersistentStorage { get; set; }

		[Inject] public ISocialPlatformProxy PlatformProxy { get; set; }

		[Inject] public DropdownMenu View { get; set; }

		[Inject(ApplicationContext.SignalType.MuteAudioChannel)]
		public Signal<AudioSystem.MixerChannel, bool> MuteAudioChannelSignal { get; set; }

		[Inject] public Signal<PopupData> ShowPopupSignal { get; set; }

		[Inject] public IAssetRegistry PopupAssetRegistry { get; set; }

		[Inject] public IUserModel UserModel { get; set; }

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }

		public override void OnRegister() {
			// The menu starts inactive, so OnMenuEnabled first runs when the menu is next opened.
			View.gameObject.SetActive(false);
			View.SoundToggle.onValueChanged.AddListener(OnSoundToggle);
			View.MusicToggle.onValueChanged.AddListener(OnMusicToggle);
			View.FbConnectButton.onClick.AddListener(OnFbConnect);
			View.FbDisconnectButton.onClick.AddListener(OnFbDisconnect);
			View.GameRulesButton.onClick.AddListener(OnRulesButton);
			View.AboutButton.onClick.AddListener(OnAboutButton);
			View.RateUsButton.onClick.AddListener(OnRateUsButton);
			View.Enabled += OnMenuEnabled;
		}

		public override void OnRemove() {
			View.Enabled -= OnMenuEnabled;
		}

		private void OnMenuEnabled() {
			// A missing key counts as unmuted, so the toggle is on; a stored MuteSound=true turns
			// it off. If this assignment changes isOn, Unity invokes OnSoundToggle, which
			// dispatches the value just read.
			View.SoundToggle.isOn = !(PersistentStorage.HasKey(DataKey.MuteSound) && PersistentStorage.LoadData<bool>(DataKey.MuteSound));
			View.MusicToggle.isOn = !(PersistentStorage.HasKey(DataKey.MuteMusic) && PersistentStorage.LoadData<bool>(DataKey.MuteMusic));
			// Exactly one of the two Facebook buttons is visible: Disconnect when Facebook is the
			// active platform, Connect otherwise.
			View.FbConnectButton.gameObject.SetActive(PlatformProxy.ActivePlatformType != PlatformType.Facebook);
			View.FbDisconnectButton.gameObject.SetActive(PlatformProxy.ActivePlatformType == PlatformType.Facebook);
		}

		private void OnFbConnect() {
			// The command is dispatched by type, with FbTrigger.FireMenu as its data.
			Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireMenu);
			View.Hide();
		}

		private void OnFbDisconnect() {
			Dispatcher.Dispatch(typeof(FbLogoutCommand));
			View.Hide();
		}

		private void OnRulesButton() {
			ShowPopupSignal.Dispatch(
				new PopupData(Widget.HelpPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint));
			View.Hide();
		}

		/// <summary>
		/// UserModel.Name must not be null, because Uri.EscapeDataString throws on null.
		/// </summary>
		private void OnAboutButton() {
			// The support page gets the user id and name as query parameters, the name escaped.
			var popupData = new PopupData(Widget.AboutPopup, PopupAssetRegistry, new AboutDialog.Settings(
				string.Format("{0}?user_id={1}&user_name={2}", "https://support.example/dice_legends_support_pc_main.do", UserModel.UserId, System.Uri.EscapeDataString(UserModel.Name))),
				PopupContainer.ScreenLockType.Tint);

			ShowPopupSignal.Dispatch(popupData);
			View.Hide();
		}

		private void OnRateUsButton() {
			UnityEngine.Application.OpenURL(string.Format("market://details?id={0}", UnityEngine.Application.bundleIdentifier));
			View.Hide();
		}

		/// <summary>
		/// The toggle shows "on" for audible, so switching Sound off dispatches (Sfx, true).
		/// </summary>
		private void OnSoundToggle(bool value) {
			MuteAudioChannelSignal.Dispatch(AudioSystem.MixerChannel.Sfx, !value);
		}

		private void OnMusicToggle(bool value) {
			MuteAudioChannelSignal.Dispatch(AudioSystem.MixerChannel.Music, !value);
		}
	}
}
