/*
 * Live feed list built on PlayersCollection: Awake registers each child's JackpotLiveFeedPlayer as
 * a slot in child order, and SetLiveFeed fills those slots from the feed in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.lobby.jackpot;
using UnityEngine;
using com.telrania.dice.legends.view.common.components.api;

namespace com.telrania.zonk.king.view.tournament.components {
	public class JackpotLiveFeed : PlayersCollection {
		protected override void Awake() {
			base.Awake();
			for (var i = 0; i < transform.childCount; i++) {
				var liveFeedPlayer = transform.GetChild(i).GetComponent<JackpotLiveFeedPlayer>();
				PlayerContainers.Add(liveFeedPlayer);
			}
		}

		public void SetLiveFeed(IEnumerable<LiveFeed> feed) {
			// A list is used as is; any other sequence is copied once, so that Count and indexing
			// don't re-enumerate it.
			var list = feed as IList<LiveFeed> ?? feed.ToList();

			// With 5 slots and 3 entries, slots 0–2 are filled and shown and slots 3–4 are hidden;
			// entries beyond the slot count are not shown.
			for (var i = 0; i < PlayerContainers.Count; i++)
				if (i < list.Count) {
					PlayerContainers[i].SetData(list[i].UserId, list[i].UserImage, list[i].Date, list[i].Score);
					PlayerContainers[i].SetActive(true);
				} else {
					PlayerContainers[i].SetActive(false);
				}
		}

		public void LoadUserImages(Texture2D defaultUserImage) {
			LoadImages(defaultUserImage);
		}
	}
}
