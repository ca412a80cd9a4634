/*
 * Plays gameplay sound effects. The view maps each sound kind to a clip once in Awake and plays it
 * as a one-shot on its AudioSource. The mediator turns model events and entry into the Turn state
 * into those sound kinds. Selecting and deselecting a die both click, and the bonus-round sound
 * plays only when the model reports a bonus round. Each change of the round dice picks a shaker
 * sound by how many dice are rolled.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.common.components.sfx {
	[RequireComponent(typeof(AudioSource))]
	public class GameplaySfx : View {
		[SerializeField] private AudioClip _collectDice = null;

		[SerializeField] private AudioClip _playerTurn = null;

		[SerializeField] private AudioClip _bonusRound = null;

		[SerializeField] private AudioClip _diceClick = null;

		[SerializeField] private AudioClip[] _shakerSounds = null;

		private IDictionary<GameplaySound, AudioClip> _soundMap;
		private AudioSource _audioSource;

		protected override void Awake() {
			base.Awake();

			_audioSource = GetComponent<AudioSource>();

			// Built after the serialized fields are loaded; _shakerSounds needs at least three
			// clips, ordered for one, three and six dice.
			_soundMap = new Dictionary<GameplaySound, AudioClip>() {
				{ GameplaySound.CollectDice, _collectDice },
				{ GameplaySound.PlayerTurn, _playerTurn },
				{ GameplaySound.BonusRound, _bonusRound },
				{ GameplaySound.DiceClick, _diceClick },

				{ GameplaySound.ShakeOneDice, _shakerSounds[0] },
				{ GameplaySound.ShakeThreeDice, _shakerSounds[1] },
				{ GameplaySound.ShakeSixDice, _shakerSounds[2] },
			};
		}

		public void PlaySound(GameplaySound sound) {
			// The dictionary indexer throws KeyNotFoundException for a sound kind that is not in
			// the map.
			_audioSource.PlayOneShot(_soundMap[sound]);
		}
	}

	public class GameplaySfxMediator : EventMediator {
		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[Inject]
		public IGameplayStateMachine GameplayStateMachine { get; set; }

		[Inject]
		public GameplaySfx View { get; set; }

		public override void OnRegister() {
			GameplayModel.DieSelected += OnDieClick;
			GameplayModel.DieDeselected += OnDieClick;
			GameplayModel.ScoringCombinationsChanged += OnCombinationsChanged;
			GameplayModel.RoundDiceChanged += OnDiceChanged;

			GameplayStateMachine.Configure(GameplayState.Turn)
				.OnEntry(() =>
				{
					if (GameplayModel.IsRollAvailable())
					{
						View.PlaySound(GameplaySound.PlayerTurn);
					}
				});
		}

		public override void OnRemove() {
			GameplayModel.DieSelected -= OnDieClick;
			GameplayModel.DieDeselected -= OnDieClick;
			GameplayModel.ScoringCombinationsChanged -= OnCombinationsChanged;
			GameplayModel.RoundDiceChanged -= OnDiceChanged;
		}

		private void OnDieClick(int faceValue) {
			View.PlaySound(GameplaySound.DiceClick);
		}

		private void OnCombinationsChanged() {
			if (GameplayModel.IsBonusRoundAvailable()) {
				View.PlaySound(GameplaySound.BonusRound);
			}
		}

		private void OnDiceChanged() {
			// An emptied round dice list makes no sound, so clearing the dice does not shake.
			if (GameplayModel.RoundDice.Any() == false) {
				return;
			}

			// Counts map to clips: 1 or 2 dice use the one-die shake, 3 or 4 the three-dice shake,
			// and 5 or more the six-dice shake.
			switch (GameplayModel.RoundDice.Count()) {
			case 1:
			case 2:
				View.PlaySound(GameplaySound.ShakeOneDice);
				break;
			case 3:
			case 4:
				View.PlaySound(GameplaySound.ShakeThreeDice);
				break;
			default:
				View.PlaySound(GameplaySound.ShakeSixDice);
				break;
			}
		}

	}
}
