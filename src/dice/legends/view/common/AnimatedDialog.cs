/*
 * Dialog view that requires an Animator. Hide closes the dialog by playing a "Close" animation and
 * destroying the object once the animation ends; Close destroys it at once. Destroyed is raised
 * with the dialog on either path.
 */
using System;
using System.Collections;
using com.telrania.dice.legends.Assets.Scripts.view.common.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.common {
	[RequireComponent(typeof(Animator))]
	public class AnimatedDialog : View, IAnimatedDialog {
		
		public event Action<IAnimatedDialog> Destroyed;

		[SerializeField] private bool _decreaseMusicVolume;

		public bool DecreaseMusicVolume { get { return _decreaseMusicVolume; } }

		protected Animator Animator;

		/// <summary>
		/// The Animator is cached here, so Hide depends on Awake having run first.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			Animator = GetComponent<Animator>();
		}

		public void Hide() {
			Animator.SetTrigger("Close");
			StartCoroutine(HandleCloseAnimation());
		}

		/// <summary>
		/// Waits for a transition on layer 0 to begin and then to end, so the object is destroyed
		/// only after the close transition has finished.
		/// </summary>
		private IEnumerator HandleCloseAnimation() {
			while (!Animator.IsInTransition(0)) {
				yield return null;
			}
			while (Animator.IsInTransition(0)) {
				yield return null;
			}
			// Unity's overloaded bool test skips Destroy if the object is already gone.
			if (gameObject) {
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Destroys dialog object without playing closing animation
		/// </summary>
		public void Close(){
			Destroy(gameObject);
		}

		/// <summary>
		/// Raised from OnDestroy, so listeners are told on both the animated and the immediate
		/// path.
		/// </summary>
		protected override void OnDestroy() {
			base.OnDestroy();
			if (Destroyed != null) {
				Destroyed(this);
			}
		}
	}
}
