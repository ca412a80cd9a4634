/*
 * Wraps a Button so that availability is shown by animation rather than by Button.interactable.
 * The underlying button is made clickable in Start, and the interactable property is stored in the
 * button's transition mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace com.telrania.zonk.king.view.gameplay.components
{
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(Animator))]
	public class MagicButton : MonoBehaviour {
		[SerializeField]
		private Button _targetButton = null;
		[SerializeField]
		private Animator _animator = null;

		[SerializeField]
		private AudioSource _audioSource = null;

		public bool interactable {
			get {
				return GetInteractable();
			}
			set {
				SetInteractable(value);
			}
		}

		public void Start() {
			_targetButton.interactable = true;
		}

		public Button.ButtonClickedEvent onClick {
			get {
				return _targetButton.onClick;
			}
		}

		private bool GetInteractable() {
			return _targetButton.transition == Selectable.Transition.Animation;
		}

		private void SetInteractable(bool enable) {
			if (enable) {
				_targetButton.transition = Selectable.Transition.Animation;
				_animator.SetTrigger(_targetButton.animationTriggers.normalTrigger);
			} else {
				_animator.SetTrigger(_targetButton.animationTriggers.disabledTrigger);
				// Clearing a pending normal trigger stops it from overriding the disabled state.
				_animator.ResetTrigger(_targetButton.animationTriggers.normalTrigger);
				_targetButton.transition = Selectable.Transition.None;
			}
		}

		void Update() {
			// Mute only changes while the source is silent, so a sound already playing is not cut
			// off; later sounds from a disabled button are muted.
			if (_audioSource != null && _audioSource.isPlaying == false) {
				_audioSource.mute = !interactable;
			}
		}
	}
}
