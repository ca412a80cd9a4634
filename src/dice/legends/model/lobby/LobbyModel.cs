/*
 * Caches lobby game templates by absolute index, so pages can arrive out of order and be looked up
 * sparsely. SetTemplateCount records the total and raises TemplateCountChanged. SetTemplateRange
 * writes a page from its start index and then raises TemplateRangeLoaded. Callers fill
 * RequestedPages to track pages already asked for. Clear empties that list and the template cache
 * but keeps TemplateCount, UnlockedGames, ScrollPosition and SelectedGame.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;

namespace com.telrania.dice.legends.model.lobby
{
    public class LobbyModel : ILobbyModel
    {
        private readonly IDictionary<int, GameTemplate> _gameTemplates;

        public event Action TemplateCountChanged;
        public event Action TemplateRangeLoaded;

        public IList<int> RequestedPages { get; private set; }
        public IList<GameTemplate> UnlockedGames { get; private set; }
        public int TemplateCount { get; private set; }
        public int ScrollPosition { get; set; }
        public GameTemplate SelectedGame { get; set; }

        public LobbyModel()
        {
            RequestedPages = new List<int>();
            UnlockedGames = new List<GameTemplate>();
            _gameTemplates = new Dictionary<int, GameTemplate>();
        }

        public void SetTemplateCount(int count)
        {
            TemplateCount = count;

            if (TemplateCountChanged != null)
            {
                TemplateCountChanged();
            }
        }

        public void SetTemplateRange(int startIndex, IEnumerable<GameTemplate> templates)
        {
            foreach (var template in templates)
            {
                // The indexer overwrites existing entries; startIndex 20 with three templates
                // fills 20, 21 and 22.
                _gameTemplates[startIndex] = template;
                startIndex++;
            }

            // Raised even for an empty sequence, which writes nothing.
            if (TemplateRangeLoaded != null)
            {
                TemplateRangeLoaded();
            }
        }

        public void AddTemplate(int index, GameTemplate template)
        {
            // Add throws ArgumentException for an index already present, unlike SetTemplateRange,
            // which overwrites.
            _gameTemplates.Add(index, template);
        }

        public bool TryGetTemplate(int index, out GameTemplate template)
        {
            return _gameTemplates.TryGetValue(index, out template);
        }

        /// <summary>
        /// Linear scan by template id, so a template from a push matches the one a page loaded;
        /// returns -1 when not found. With duplicates, dictionary order decides which index wins.
        /// </summary>
        public bool TryGetTemplateIndex(GameTemplate template, out int index)
        {
            foreach (var kvp in _gameTemplates)
            {
                index = kvp.Key;

                if (kvp.Value.Id == template.Id)
                {
                    return true;
                }
            }

            index = -1;

            return false;
        }

        public void Clear()
        {
            RequestedPages.Clear();
            _gameTemplates.Clear();
        }
    }
}
