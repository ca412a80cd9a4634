/*
 * Hosts the tournament lobby scene: on Awake it creates and starts a TournamentLobbyContext, then
 * puts the dropdown menu into gameplay mode.
 */
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.lobby.tournament;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.tournament
{
	public class TournamentLobby : ContextView
	{
		[SerializeField] private AssetRegistry _popupAssetRegistry;
		[SerializeField] protected DropdownMenu _dropdownMenu;

		public AssetRegistry PopupAssetRegistry { get { return _popupAssetRegistry; } }

		public void Awake()
		{
			// The context reads PopupAssetRegistry from this view, so the serialized registry must
			// be assigned.
			context = new TournamentLobbyContext(this, true);
			context.Start();

			_dropdownMenu.SetGameplayMode(true);
		}
	}
}
