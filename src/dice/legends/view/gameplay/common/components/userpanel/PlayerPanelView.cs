/*
 * Drives one player's in-game panel: the total score, a row of per-round history items under a
 * container, and timer and user calls passed on to IngamePlayerPanel. SetRoundCount sizes the
 * container's children to the round count and rebuilds _history from them. FillData then writes
 * the latest entries into those items and remembers the last one written, which SetRoundScore and
 * SetAdditionalScore then update. _playerIsMe picks the prefab used for new items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.view.gameplay.userpanel.components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.common.components.userpanel
{
	public class PlayerPanelView : strange.extensions.mediation.impl.View
	{
		[SerializeField]
		private IngamePlayerPanel _playerPanel;

		[SerializeField]
		private Button _userProfile;

		[SerializeField]
		private TextMeshProUGUI _score;

		[SerializeField]
		private RectTransform _roundScoreContainer;

		[SerializeField]
		private GameplayRoundHistoryItem _tableHistoryItemPrefab;

		[SerializeField]
		private GameplayRoundHistoryItem _tableHistoryItemPrefabR;

		[SerializeField]
		private bool _playerIsMe = true;

		private GameplayRoundHistoryItem _currentHistoryItem;

		public event Action ProfileButtonClick;

		private readonly IList<GameplayRoundHistoryItem> _history = new List<GameplayRoundHistoryItem>();

		/// <summary>
		/// Gets the player panel. Used for avatar and username fillning
		/// </summary>
		public IngamePlayerPanel PlayerPanel
		{
			get
			{
				return _playerPanel;
			}
		}

		public bool PlayerIsMe
		{
			get
			{
				return _playerIsMe;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_userProfile.onClick.AddListener(OnProfileButton);
			_score.text = "0";
		}

		public void SetRoundCount(int rounds)
		{
			// A count of zero or less becomes 10, and others are clamped to 1..10. For example, 15
			// becomes 10, -1 becomes 10 and 3 stays 3.
			rounds = rounds > 0 ? Mathf.Clamp(rounds, 1, 10) : 10;

			// Children are removed from the front. SetParent(null) comes first because Destroy is
			// deferred to the end of the frame, so childCount would not fall and the loop would
			// never end.
			while (rounds < _roundScoreContainer.childCount)
			{
				Transform child = _roundScoreContainer.GetChild(0);
				child.SetParent(null);
				Destroy(child.gameObject);
			}

			// New items are numbered after the existing ones. With 2 children and 5 rounds, items
			// labelled 3, 4 and 5 are added.
			for (int i = _roundScoreContainer.childCount; i < rounds; i++)
			{
				var roundScore = CreateHistoryItem();
				roundScore.Number.text = (i + 1).ToString();
				roundScore.Score.text = string.Empty;
			}

			// _history is rebuilt in sibling order, so slot i is the i-th child.
			_history.Clear();
			for (int i = 0; i < rounds; i++)
			{
				GameplayRoundHistoryItem item = _roundScoreContainer.GetChild(i).GetComponent<GameplayRoundHistoryItem>();
				_history.Add(item);
			}
		}

		public void SetTotalScore(int score)
		{
			_score.text = score.ToString("N0");
		}

		public void FillData(IEnumerable<ScorePanel> data)
		{
			var list = data.ToList();
			// Only the last _history.Count entries are written. With 12 entries and 10 slots, i
			// runs from 2 to 11; with 3 entries it runs from 0 to 2.
			for (int i = Mathf.Clamp(list.Count - _history.Count, 0, list.Count); i < list.Count; i++)
			{
				// Indexes past the slot count wrap, so entry 10 goes to slot 0 and entry 11 to
				// slot 1.
				_currentHistoryItem = _history[i % _history.Count];
				_currentHistoryItem.Setup(i, list[i].Score, list[i].Label, list[i].Farkle);
				// A wrapped slot is moved to the end so the newest round appears last.
				if (i > _history.Count - 1)
				{
					_currentHistoryItem.transform.SetAsLastSibling();
				}
			}
		}

		public void SetRoundScore(int score)
		{
			// FillData must have run first so that _currentHistoryItem is set.
			_currentHistoryItem.Score.text = score.ToString("N0");
		}

		public void SetAdditionalScore(int additionalScore)
		{
			_currentHistoryItem.SetAdditionalScore(additionalScore);
		}

		public void StartTimer(double time)
		{
			_playerPanel.StartTimer(time);
		}

		public void ResetTimer()
		{
			_playerPanel.ResetTimer();
		}

		public void SetUser(IUserModel model)
		{
			_playerPanel.SetUser(model);
		}

		private GameplayRoundHistoryItem CreateHistoryItem()
		{
			var historyItem = Instantiate(_playerIsMe ? _tableHistoryItemPrefab : _tableHistoryItemPrefabR);
			historyItem.transform.SetParent(_roundScoreContainer, false);
			return historyItem.GetComponent<GameplayRoundHistoryItem>();
		}

		private void OnProfileButton()
		{
		}
	}
}
