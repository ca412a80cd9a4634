/*
 * The close button hides the dialog, and the support button opens the stored settings' URL through
 * Application.OpenURL. Setup must run before support is pressed, because OnSupport reads what
 * Setup stores.
 */
using com.telrania.dice.legends.view.common.widgets;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.common {
	/// <summary>
	/// About popup; its support button opens the support page the settings carry.
	/// </summary>
	public class AboutDialog : AnimatedDialog, IWidget {
		public class Settings {
			public readonly string SupportUrl;

			public Settings(string supportUrl) {
				SupportUrl = supportUrl;
			}
		}

		[SerializeField] private Button _closeButton;
		[SerializeField] private Button _supportButton;

		private Settings _settings;

		protected override void Awake() {
			base.Awake();
			_closeButton.onClick.AddListener(Hide);
			_supportButton.onClick.AddListener(OnSupport);
		}

		public void Setup(object data) {
			// data must be a Settings, or the cast throws; a null is stored and then fails in
			// OnSupport.
			_settings = (Settings) data;
		}

		private void OnSupport() {
			Application.OpenURL(_settings.SupportUrl);
		}
	}
}
