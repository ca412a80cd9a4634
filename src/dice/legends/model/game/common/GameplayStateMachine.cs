/*
 * Wraps a Stateless state machine for gameplay, logging each transition, resetting a per-state
 * timer and keeping a stack of source states so a RevertTransition trigger can step back. Update,
 * driven by the engine tick, adds frame time and fires ExitTime whenever the current state permits
 * it.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.model.game.api;
using Stateless;
using UnityEngine;
using DlLogger = com.telrania.dice.legends.util.DlLogger;

namespace com.telrania.dice.legends.model.game.common {

	public class GameplayStateMachine : StateMachine<GameplayState, GameplayTrigger>, IGameplayStateMachine  {
		/// <summary>
		/// A normal transition pushes its source and a revert pops: after A to B, B to C and a
		/// revert to B, the top is A again. A revert with an empty stack throws.
		/// </summary>
		private readonly Stack<GameplayState> _history = new Stack<GameplayState>();
		public GameplayStateMachine(GameplayState initialState) : base(initialState) {
			OnTransitioned(LogTransition);
			OnTransitioned(ResetStateTime);
			OnTransitioned(AddToHistory);
		}

		protected float StateTime {
			get;
			private set;
		}

		private static void LogTransition(Transition transition) {
			DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, string.Format("Gameplay trigger: {0} transition: {1}->{2}", transition.Trigger, transition.Source, transition.Destination));
		}

		private void ResetStateTime(Transition transition) {
			StateTime = 0;
		}

		private void AddToHistory(Transition transition) {
			if (transition.Trigger == GameplayTrigger.RevertTransition) {
				_history.Pop();	
			}
			else {
				_history.Push(transition.Source);
			}
		}

		public void Update(float deltaTime) {
			// StateTime counts seconds since the last transition, which resets it to zero.
			StateTime += deltaTime;
			if (CanFire(GameplayTrigger.ExitTime)) {
				Fire(GameplayTrigger.ExitTime);
			}
		}

		/// <summary>
		/// Peek throws if no transition has happened yet.
		/// </summary>
		protected GameplayState GetPreviousState() {
			return _history.Peek();
		}
		void IGameplayStateMachine.Fire(GameplayTrigger trigger) {
			Fire(trigger);
		}

		bool IGameplayStateMachine.IsInState(GameplayState state) {
			return IsInState(state);
		}

		StateMachine<GameplayState, GameplayTrigger>.StateConfiguration IGameplayStateMachine.Configure(GameplayState state) {
			return Configure(state);
		}
	}
}
