/*
 * Feeds the jackpot live feed view from the gameplay model: it subscribes to LiveFeedChanged and,
 * if a feed already exists, applies it at once so that a view registered late still shows data.
 */
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.view.tournament.components;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.zonk.king.view.lobby.jackpot {
	public class JackpotLiveFeedMediator : EventMediator {
		[Inject(ApplicationContext.Variable.DefaultUserImage)] public Texture2D DefaultUserImage { get; set; }
		[Inject] public IJackpotGameplayModel GameplayModel { get; set; }
		[Inject] public JackpotLiveFeed View { get; set; }

		public override void OnRegister() {
			GameplayModel.LiveFeedChanged += OnLiveFeedChanged;

			if (GameplayModel.LiveFeed != null)
				OnLiveFeedChanged(GameplayModel.LiveFeed);
		}

		public override void OnRemove() {
			GameplayModel.LiveFeedChanged -= OnLiveFeedChanged;
		}

		private void OnLiveFeedChanged(IEnumerable<LiveFeed> liveFeeds) {
			// Reads the model's current LiveFeed rather than the argument, then asks the view to
			// load images, passing the default user picture.
			View.SetLiveFeed(GameplayModel.LiveFeed);
			View.LoadUserImages(DefaultUserImage);
		}
	}
}
