/*
 * Lays out a triangular grid of cells in which each row holds the dice selected after one roll.
 * Row 0 has six cells, each later row has one fewer, and a score label sits to the right of each
 * row. Dice are created into the next free cell of a row and are reordered and tinted when scoring
 * combinations arrive. Score hints are created and destroyed through the attached game object
 * factory. CurrentRow names the row that removal, hints and the score label act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.zonk.king.view.common;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.headtohead.components;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.components {
	[RequireComponent(typeof(IGameObjectFactory))]
	public class DeckView : View {
		public const int DiceCount = 6;

		[SerializeField]
		private GameObject _dicePrefab;

		[SerializeField]
		private GameObject _hintPrefab;

		[SerializeField]
		private GameObject _cellPrefab;
		[SerializeField]
		private GameObject _amountPrefab;

		[SerializeField]
		private float _spacing;

		public event Action<SelectedDiceView> DiceClick;

		public int CurrentRow { get; private set; }

		private IGameObjectFactory _gameObjectFactory;

		private readonly IList<CombinationScoreHint> _hintInstances = new List<CombinationScoreHint>();
		/// <summary>
		/// One list of dice views per row, kept in cell order: the die at index i sits in cell i.
		/// </summary>
		private readonly IList<SelectedDiceView>[] _dice = new IList<SelectedDiceView>[DiceCount];
		private readonly Transform[][] _cells = new Transform[DiceCount][];
		private readonly TextMeshProUGUI[] _scoreAmountLabels = new TextMeshProUGUI[DiceCount];

		protected override void Awake() {
			_gameObjectFactory = GetComponent<IGameObjectFactory>();

			for (var i = 0; i < DiceCount; i++)
				_cells[i] = new Transform[DiceCount - i];

			var rect = _cellPrefab.GetComponent<RectTransform>().rect;

			for (var row = 0; row < DiceCount; row++) {
				for (var column = 0; column < DiceCount - row; column++) {
					var cell = Instantiate(_cellPrefab);
					cell.name = string.Format("{0} {1} {2}", _cellPrefab.name, row, column);

					var transform = cell.GetComponent<RectTransform>();
					transform.SetParent(this.transform, false);
					// This is an offset from the prefab's own position: column 2 of row 1 moves
					// right by 2 × (width + spacing) and up one row step.
					transform.localPosition += new Vector3(
						(rect.width + _spacing) * column,
						(rect.height + _spacing) * row
					);

					_cells[row][column] = transform;
				}


				var label = Instantiate(_amountPrefab);
				var labelTransform = label.GetComponent<RectTransform>();
				var veriticalOffset = (rect.height - labelTransform.rect.height) * 0.5f;
				labelTransform.SetParent(this.transform, false);
				// The label sits one spacing past the row's last cell and is centred vertically on
				// it; for row 2, with four cells, its x is 4 × (width + spacing) + spacing.
				labelTransform.localPosition = new Vector3(
					(rect.width + _spacing) * (DiceCount - row),
					(rect.height + _spacing) * row + veriticalOffset
				) + new Vector3(_spacing, 0);

				_scoreAmountLabels[row] = label.GetComponent<TextMeshProUGUI>();
				_scoreAmountLabels[row].text = string.Empty;

				_dice[row] = new List<SelectedDiceView>(DiceCount - row);
			}

			CurrentRow = 0;
			base.Awake();
		}

		public SelectedDiceView CreateDice(int row, int face) {
			// The new die goes into the cell whose index equals the row's current die count, which
			// is the first free cell.
			var dice = _gameObjectFactory.Create(_dicePrefab, _cells[row][_dice[row].Count], true).GetComponent<SelectedDiceView>();
			dice.Click += OnDiceClick;
			dice.Interactable = true;
			dice.SetFace(face);
			dice.Tint(true);
			_dice[row].Add(dice);
			return dice;
		}

		private void OnDiceClick(SelectedDiceView diceView) {
			if (DiceClick != null) {
				DiceClick(diceView);
			}
		}


		public void RemoveDie(int faceValue) {
			// First throws InvalidOperationException if no die in the current row shows that face;
			// when faces repeat, the earliest die is removed.
			var die = _dice[CurrentRow].First(d => d.Face == faceValue);
			RemoveDie(die);
		}

		public void RemoveDie(SelectedDiceView die) {
			die.Click -= OnDiceClick;
			_dice.First(r => r.Contains(die)).Remove(die);
			_gameObjectFactory.DestroyInstance(die.gameObject);
		}

		public void Clear() {
			foreach (var row in _dice) {
				while (row.Count > 0) {
					// RemoveDie shrinks the list, so index 0 is taken repeatedly until the row is
					// empty.
					RemoveDie(row[0]);
				}
			}
			ClearHints();
			CurrentRow = 0;

			foreach (var s in _scoreAmountLabels) {
				s.text = string.Empty;
			}
		}

		public void ShiftDice(int row) {
			for (var i = 0; i < _dice[row].Count; i++) {
				var diceTranform = _dice[row][i].transform;
				var cellTransform = _cells[row][i];
				if (diceTranform.IsChildOf(cellTransform) == false) {
					diceTranform.SetParent(cellTransform, false);
				}
 			}
		}

		public void SetRollNumber(int rollNumber) {
			CurrentRow = rollNumber;
			// Makes the dice in rows 0 to 4 non-interactable; row 5 is left as it is.
			for (var i = 0; i < _dice.Length - 1; i++) {
				foreach (var selectedDice in _dice[i])
					selectedDice.Interactable = false;
			}
		}

		public void ShowScoringCombinations(IEnumerable<ICombinationMatch> combinationMatches) {
			ClearHints();

			// Faces not yet used by a combination; each placed die's face is removed once, leaving
			// the non-scoring faces in order.
			var remainingDice = _dice[CurrentRow].Select(d => d.Face).ToList();
			var diceIndex = 0;
			int score = 0;

			foreach (var combinationMatch in combinationMatches) {
				var averagePosition = Vector3.zero;
				var combinationMatchDice = combinationMatch.Dice as int[] ?? combinationMatch.Dice.ToArray();
				// diceIndex runs across all combinations, so the dice are rewritten in combination
				// order. For example, faces 3,1,5,2 with a {1} match worth 100 and a {5} match
				// worth 50 become 1 and 5, untinted, then 3 and 2, tinted with question-mark
				// hints, and the label reads 150.
				for (var j = 0; j < combinationMatchDice.Length; j++, diceIndex++) {
					var selectedDiceView = _dice[CurrentRow][diceIndex];
					selectedDiceView.SetFace(combinationMatchDice[j]);
					selectedDiceView.Interactable = true;
					selectedDiceView.Tint(false);
					remainingDice.Remove(selectedDiceView.Face);

					averagePosition += selectedDiceView.transform.position;
				}

				score += combinationMatch.Score;

				// The hint is centred on the average world position of the combination's dice.
				averagePosition /= combinationMatchDice.Length;
				var instance = CreateScoreHint(combinationMatch.Score, averagePosition);
				_hintInstances.Add(instance);
			}

			for (; diceIndex < _dice[CurrentRow].Count; diceIndex++) {
				var selectedDiceView = _dice[CurrentRow][diceIndex];
				selectedDiceView.SetFace(remainingDice[0]);
				selectedDiceView.Interactable = true;
				selectedDiceView.Tint(true);
				var instance = CreateScoreHint(0, selectedDiceView.transform.position);
				_hintInstances.Add(instance);

				remainingDice.RemoveAt(0);
			}

			_scoreAmountLabels[CurrentRow].text = score.ToString("N0");
		}

		public void SetSelectedDice(IEnumerable<IEnumerable<int>> dice) {

			var diceRow = dice.ToList();

			for(var i = 0; i < diceRow.Count; i++) {
				ShiftDice(i);
				var row = diceRow[i].ToList();

				int j = 0;
				for(; j < row.Count; j++) {
					var face = row[j];
					// Existing dice take the new face; missing ones are created in the next free
					// cell.
					if (_dice[i].Count <= j) {
						CreateDice(i, face);
					} else {
						_dice[i][j].SetFace(face);
					}
				}
				// j is not advanced because RemoveDie shrinks the list; this drops dice beyond the
				// new row length.
				for(; j < _dice[i].Count;) {
					RemoveDie(_dice[i][j]);
				}
			}

			CurrentRow = diceRow.Count -1;
		}

		public void TintDice() {
			foreach(var selectedDice in _dice[CurrentRow]) {
				selectedDice.Tint(true);
				var hint = CreateScoreHint(0, selectedDice.transform.position);
				_hintInstances.Add(hint);
			}
		}

		public void ClearHints() {
			while(_hintInstances.Count > 0) {
				var hintInstance = _hintInstances[0];
				_hintInstances.Remove(hintInstance);
				_gameObjectFactory.DestroyInstance(hintInstance.gameObject);
			}
		}

		public void SetZeroPoints() {
			_scoreAmountLabels[CurrentRow].text = string.Empty;
		}

		private CombinationScoreHint CreateScoreHint(int score, Vector3 position) {
			var instance = _gameObjectFactory.Create(_hintPrefab, transform, true).GetComponent<CombinationScoreHint>();
			instance.SetScore(score);
			instance.transform.position = position;
			return instance;
		}
	}
}
