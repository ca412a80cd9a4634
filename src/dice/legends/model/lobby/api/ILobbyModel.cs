/*
 * Declares lobby state for a paged list of game templates: a total count, templates stored by
 * index, pages already requested, unlocked games, scroll position and the selected game. Lookups
 * are Try methods with out parameters, so a caller must check the returned bool before using the
 * template or index.
 */
namespace com.telrania.dice.legends.model.lobby.api
{
	using System;

	using com.telrania.dice.legends.model.dto;

	using System.Collections.Generic;

	public interface ILobbyModel
	{
		event Action TemplateCountChanged;

		event Action TemplateRangeLoaded;

		int TemplateCount { get; }
		
		int ScrollPosition { get; set; }

		GameTemplate SelectedGame { get; set; }

		void SetTemplateRange(int startIndex, IEnumerable<GameTemplate> templates);

		void SetTemplateCount(int count);

		void AddTemplate(int index, GameTemplate template);

		bool TryGetTemplate(int index, out GameTemplate template);

		bool TryGetTemplateIndex(GameTemplate template, out int index);

		IList<int> RequestedPages { get; }

		IList<GameTemplate> UnlockedGames { get; }

		void Clear();
	}
}
