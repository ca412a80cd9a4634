/*
 * View that exposes the menu's serialized toggles and buttons, raises Enabled each time its
 * GameObject is activated, and hides itself. SetGameplayMode hides the Facebook container while
 * gameplay mode is on.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.common {
	public class DropdownMenu : View {
		[SerializeField] private Toggle _mainToggleButton;
		[SerializeField] private Toggle _soundToggle;
		[SerializeField] private Toggle _musicToggle;
		[SerializeField] private GameObject _fbContainer;
		[SerializeField] private Button _fbConnect;
		[SerializeField] private Button _fbDisconnect;
		[SerializeField] private Button _gameRulesButton;
		[SerializeField] private Button _aboutButton;
		[SerializeField] private Button _rateUsButton;

		public Toggle MainToggleButton { get { return _mainToggleButton; } }
		public Toggle SoundToggle { get { return _soundToggle; } }
		public Toggle MusicToggle { get { return _musicToggle; } }
		public Button FbConnectButton { get { return _fbConnect; } }
		public Button FbDisconnectButton { get { return _fbDisconnect; } }
		public Button GameRulesButton { get { return _gameRulesButton; } }
		public Button AboutButton { get { return _aboutButton; } }
		public Button RateUsButton {get { return _rateUsButton; }}
		
		public event Action Enabled;

		public void SetGameplayMode(bool gameplay) {
			_fbContainer.SetActive(!gameplay);
		}

		/// <summary>
		/// Fires on every activation, which lets the mediator refresh the menu's state before it is
		/// seen.
		/// </summary>
		public void OnEnable() {
			if (Enabled != null) {
				Enabled();
			}
		}

		/// <summary>
		/// Besides deactivating the menu, it switches the main toggle off so the opener matches the
		/// closed state; the check resets the toggle only when it is on.
		/// </summary>
		public void Hide() {
			gameObject.SetActive(false);
			if (_mainToggleButton.isOn) {
				_mainToggleButton.isOn = false;
			}
		}
	}
}
