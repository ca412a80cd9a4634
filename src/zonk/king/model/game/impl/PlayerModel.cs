/*
 * Holds one player's scores for a game and announces each change through an event, so views can
 * follow a single player. Every setter stores the value and then raises its event with it, even
 * when the value is unchanged; the event is skipped only when it has no subscribers.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.game.impl
{
	public class PlayerModel : IPlayerModel
	{
		private int _totalScore;
		private int _roundScore;
		private int _currentScore;
		private ScoreLabel _scoreLabel;
		private int _roundNumber;
		public PlayerModel (IUserModel userModel)
		{
			ScoreTable = new List<int> ();
			UserModel = userModel;
		}

		public event Action<int> HistoryItemAdded;
		public event Action<int> TotalScoreChanged;
		public event Action<int> RoundScoreChanged;
		public event Action<int> CurrentScoreChanged;
		public event Action<ScoreLabel> ScoreLabelChanged;
		public event Action<int> RoundNumberChanged;

		public IUserModel UserModel { get; private set; }
		/// <summary>
		/// Delegates to the underlying user, so UserModel must carry a non-null User before this is
		/// read.
		/// </summary>
		public bool IsItMe { 
			get { 
				return UserModel.User.IsItMe; 
			} 
		}
		public int TotalScore {
			get {
				return _totalScore;
			}
			set {
				_totalScore = value;
				if (TotalScoreChanged != null) {
					TotalScoreChanged.Invoke (value);
				}
			}
		}
		public int RoundScore {
			get {
				return _roundScore;
			}
			set {
				_roundScore = value;
				if (RoundScoreChanged != null) {
					RoundScoreChanged.Invoke (value);
				}
			}
		}
		public int CurrentScore {
			get {
				return _currentScore;
			}
			set {
				_currentScore = value;
				if (CurrentScoreChanged != null) {
					CurrentScoreChanged.Invoke (value);
				}
			}
		}
		public ScoreLabel ScoreLabel {
			get {
				return _scoreLabel;
			}
			set {
				_scoreLabel = value;
				if (ScoreLabelChanged != null) {
					ScoreLabelChanged.Invoke (value);
				}
			}
		}
		public int RoundNumber {
			get {
				return _roundNumber;
			}
			set {
				_roundNumber = value;
				if (RoundNumberChanged != null) {
					RoundNumberChanged.Invoke (value);
				}
			}
		}

		/// <summary>
		/// Entries are only appended here and never removed by this class; HistoryItemAdded
		/// receives the appended value.
		/// </summary>
		public void AddHistoryItem (int value)
		{
			ScoreTable.Add (value);
			if (HistoryItemAdded != null) {
				HistoryItemAdded.Invoke (value);
			}
		}

		public IList<int> ScoreTable { get; private set; }
	}
}
