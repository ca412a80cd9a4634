/*
 * Connects the gameplay model and state machine to the 3D dice table and its touch viewport. Model
 * events rebuild the table, select and deselect dice, and show or hide the bonus-round animation.
 * Viewport touches always reach TableView.ProcessTouch. Touched dice are reported to the model
 * only while in the Turn state. While in Observe, model DieSelected events are mirrored onto the
 * table. The dice pool is filled once at PostConstruct, before any roll can take dice from it.
 */
using System.Linq;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.model.user.api;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.components
{

	public class TableMediator : EventMediator
	{
		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }

		[Inject]
		public TableViewPort ViewPort { get; set; }

		[Inject]
		public TableView TableView { get; set; }

		[Inject]
		public IGameplayStateMachine StateMachine { get; set; }

		[Inject(GameplaySettings.TipLevelThreshold)]
		public int TipLevelThreshold { get; set; }

		public override void OnRegister()
		{
			GameplayModel.RoundDiceChanged += OnRoundDiceChanged;
			GameplayModel.DieDeselected += OnDieDeselected;
			GameplayModel.ScoringCombinationsChanged += OnDeckChanged;
			GameplayModel.SelectedDiceChanged += OnSelectedDiceChanged;
			// Cleared reuses the rebuild handler, which empties the table and rolls nothing when
			// RoundDice is empty.
			GameplayModel.Cleared += OnRoundDiceChanged;
			ViewPort.OnTouch += TableView.ProcessTouch;

			// Outside Turn, touches still reach ProcessTouch but nothing handles TouchDice.
			StateMachine.Configure(GameplayState.Turn)
				.OnEntry(() => TableView.TouchDice += OnTouchDice)
				.OnExit(() => TableView.TouchDice -= OnTouchDice);
			StateMachine.Configure(GameplayState.Observe)
				.OnEntry(() => GameplayModel.DieSelected += OnDieSelected)
				.OnExit(() => GameplayModel.DieSelected -= OnDieSelected);

			// Tips are shown at or below the threshold; with a threshold of 3, levels 1 to 3 get
			// them.
			if (UserModel.Level <= TipLevelThreshold)
			{
				ViewPort.EnableTips();
			}
		}

		/// <summary>
		/// The last group in dice holds the current selection, set aside from the table; every other
		/// round die stays on it. A round die with no active instance is brought back, and any active
		/// instance left unmatched is hidden.
		/// </summary>
		private void OnSelectedDiceChanged(System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<int>> dice)
		{
			var forDeselect = dice.Last().ToList();
			var forSelect = GameplayModel.RoundDice.ToList();
			// Only active instances count as lying on the table; inactive ones are selected or
			// pooled.
			var diceInstances = TableView.GetDice().Where(d => d.gameObject.activeSelf).ToList();
			// Remove drops one matching face at a time, so duplicate faces are handled one for
			// one. Example: round dice 1,1,5 with last group 1 leaves 1,5 on the table.
			foreach (var i in forDeselect)
			{
				forSelect.Remove(i);
			}

			foreach (var roundDie in forSelect)
			{
				// Each matched instance is removed from the candidates, so two round dice with the
				// same face pair with two distinct instances.
				var instance = diceInstances.FirstOrDefault(d => d.Face == roundDie);
				if (instance != null)
				{
					diceInstances.Remove(instance);
				}
				else
				{
					TableView.DeselectDie(roundDie);
				}
			}

			foreach (var instance in diceInstances)
			{
				TableView.SelectDie(instance);
			}
		}

		public override void OnRemove()
		{
			GameplayModel.RoundDiceChanged -= OnRoundDiceChanged;
			GameplayModel.DieDeselected -= OnDieDeselected;
			GameplayModel.ScoringCombinationsChanged -= OnDeckChanged;
			GameplayModel.SelectedDiceChanged -= OnSelectedDiceChanged;
			GameplayModel.Cleared -= OnRoundDiceChanged;
			// Removed here without condition, because the handler may still be attached if Observe
			// was never exited.
			GameplayModel.DieSelected -= OnDieSelected;
			ViewPort.OnTouch -= TableView.ProcessTouch;
		}

		private void OnDeckChanged()
		{
			if (GameplayModel.IsBonusRoundAvailable())
			{
				ViewPort.ShowBonusRoundAnimation();
			}
			else
			{
				ViewPort.HideBonusRoundAnimation();
			}
		}

		public void Start()
		{
			//Setup camera viewport
			var viewport = ViewPort.GetComponentInChildren<RawImage>();
			// First throws if no parent Canvas is a root canvas.
			var rootCanvas = GetComponentsInParent<Canvas>().First(c => c.isRootCanvas);
			TableView.AdjustCamera(viewport, rootCanvas);
		}

		[PostConstruct]
		public void InstantiateDice()
		{
			// Pool size is DeckView.DiceCount; CreateDice pops from this stack, so a roll larger
			// than this empties it.
			TableView.PoolDice(DeckView.DiceCount);
		}

		private void OnDieDeselected(int faceValue)
		{
			TableView.DeselectDie(faceValue);
		}

		protected void OnDieSelected(int faceValue)
		{
			TableView.SelectDie(faceValue);
		}

		protected void OnTouchDice(TableDie die)
		{
			// The model is told about the selection first, and then the die is hidden from the
			// table.
			GameplayModel.SelectDie(die.Face);
			TableView.SelectDie(die);
		}

		private void OnRoundDiceChanged()
		{
			// Clear returns every instance to the pool before RollDice takes new ones.
			TableView.Clear();
			ViewPort.HideBonusRoundAnimation();
			if (GameplayModel.RoundDice.Any())
			{
				TableView.RollDice(GameplayModel.RoundDice);
			}
		}
	}
}
