/*
 * Describes one game configuration: an id, a title, cost and win amounts, points to win, a round
 * number, a level, a game type and bundleName and assetName strings. It is the element type of
 * GameTemplatePageResponse's list and the payload of GameTemplateResponse and FinishJackpotPush.
 * Every field is reachable through a property and a matching get/set method backed by the same
 * storage, so either style can be used.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplate : SerializableSFSType {
		private long id;
		private string title;
		/// <summary>
		/// Cost and win are doubles while pointToWin, roundNumber and gameLevel are ints; no
		/// constructor or setter checks ranges or relations between them, so zero or negative
		/// values are kept as given.
		/// </summary>
		private double cost;
		private double win;
		private int pointToWin;
		private int roundNumber;
		private int gameLevel;
		/// <summary>
		/// Game type is kept as an int rather than the enum; the GameType property converts on each
		/// access and getGameType/setGameType expose the raw number.
		/// </summary>
		private int gameType;
		private string bundleName;
		private string assetName;
		
		public GameTemplate() {}
		
		/// <summary>
		/// Typed overload: the GameType value is cast to its int, so passing the member whose
		/// underlying value is 2 stores 2, exactly as the int overload does when given 2.
		/// </summary>
		public GameTemplate(long id, string title, double cost, double win, 
			int pointToWin, int roundNumber, int gameLevel, GameType gameType, 
			string bundleName, string assetName) {
			this.id = id;
			this.title = title;
			this.cost = cost;
			this.win = win;
			this.pointToWin = pointToWin;
			this.roundNumber = roundNumber;
			this.gameLevel = gameLevel;
			this.gameType = (int)gameType;
			this.bundleName = bundleName;
			this.assetName = assetName;
		}
		
		/// <summary>
		/// Raw overload: gameType is stored as given with no check, so a number outside the enum
		/// still round-trips and later reads back through the property as an unnamed GameType
		/// value.
		/// </summary>
		public GameTemplate(long id, string title, double cost, double win, 
			int pointToWin, int roundNumber, int gameLevel, int gameType, 
			string bundleName, string assetName) {
			this.id = id;
			this.title = title;
			this.cost = cost;
			this.win = win;
			this.pointToWin = pointToWin;
			this.roundNumber = roundNumber;
			this.gameLevel = gameLevel;
			this.gameType = gameType;
			this.bundleName = bundleName;
			this.assetName = assetName;
		}

		public long Id { 
			get { return id; } 
			set { this.id = value; }
		}
		public string Title { 
			get { return title; } 
			set { this.title = value; }
		}
		public double Cost { 
			get { return cost; } 
			set { this.cost = value; }
		}
		public double Win { 
			get { return win; } 
			set { this.win = value; }
		}
		public int PointToWin { 
			get { return pointToWin; } 
			set { this.pointToWin = value; }
		}
		public int RoundNumber { 
			get { return roundNumber; } 
			set { this.roundNumber = value; }
		}
		public int GameLevel { 
			get { return gameLevel; } 
			set { this.gameLevel = value; }
		}
		public GameType GameType { 
			get { return (GameType)gameType; } 
			set { this.gameType = (int)value; }
		}
		public string BundleName { 
			get { return bundleName; } 
			set { this.bundleName = value; }
		}
		public string AssetName { 
			get { return assetName; } 
			set { this.assetName = value; }
		}

		public long getId() { 
			return id; 
		}
		
		public void setId(long value) { 
			this.id = value;
		}
		
		public string getTitle() { 
			return title; 
		}
		
		public void setTitle(string value) { 
			this.title = value;
		}
		
		public double getCost() { 
			return cost; 
		}
		
		public void setCost(double value) { 
			this.cost = value;
		}
		
		public double getWin() { 
			return win; 
		}
		
		public void setWin(double value) { 
			this.win = value;
		}
		
		public int getPointToWin() { 
			return pointToWin; 
		}
		
		public void setPointToWin(int value) { 
			this.pointToWin = value;
		}
		
		public int getRoundNumber() { 
			return roundNumber; 
		}
		
		public void setRoundNumber(int value) { 
			this.roundNumber = value;
		}
		
		public int getGameLevel() { 
			return gameLevel; 
		}
		
		public void setGameLevel(int value) { 
			this.gameLevel = value;
		}
		
		public int getGameType() { 
			return gameType; 
		}
		
		public void setGameType(int value) { 
			this.gameType = value;
		}
		
		public string getBundleName() { 
			return bundleName; 
		}
		
		public void setBundleName(string value) { 
			this.bundleName = value;
		}
		
		public string getAssetName() { 
			return assetName; 
		}
		
		public void setAssetName(string value) { 
			this.assetName = value;
		}
	}
}
