/*
 * Mediator that registers a handler on the InputListener view so that pressing Escape dispatches
 * ExitToLobbyCommand. The handler is removed on remove with the same method, which keeps
 * registration and removal paired. Unity reports the Android back button as KeyCode.Escape.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.common {
	public class InputMediator : EventMediator {
		[Inject] public InputListener View { get; set; }

		public override void OnRegister() {
			View.RegisterHandler(KeyCode.Escape, OnButtonBack);
		}

		public override void OnRemove() {
			View.RemoveHandler(KeyCode.Escape, OnButtonBack);
		}

		private void OnButtonBack() {
			dispatcher.Dispatch(typeof(ExitToLobbyCommand));
		}
	}
}
