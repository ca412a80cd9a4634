/*
 * Declares the player's profile model: the server user entity, a social-network profile, name,
 * avatar texture, level, coin balance, experience, session and user ids, and statistics, most with
 * their own change event. ProfileChanged passes the whole model and ProfileCleared covers the
 * whole profile, while SetProfileData supplies ids, name, balance and statistics in a single call.
 */
namespace com.telrania.dice.legends.model.user.api
{
	using System;

	using Sfs2X.Entities;

	using UnityEngine;
	using UnityEngine.SocialPlatforms;

	using model.dto;

	public interface IUserModel
	{
		event Action<IUserProfile> GotSnProfile;

		event Action<IUserModel> ProfileChanged;

		event Action ProfileCleared;

		event Action<UserStatistic> StatisticChanged;

		event Action<double> BalanceChanged;

		event Action<long> ExpirienceChanged;

		event Action<long> SessionIdChanged;

		event Action<long> UserIdChanged;

		event Action<string> NameChanged;

		event Action<Texture2D> ImageChanged;

		event Action<int> LevelChanged;

		User User { get; set; }

		IUserProfile SnProfile { get; }

		string Name { get; set; }

		Texture2D Image { get; set; }

		int Level { get; set; }

		double CoinsBalance { get; set; }

		float LevelProgress { get; }

		long Expirience { get; }
		
		long NextLevelExpirience { get; }
		
		long PreviousLevelExpirience { get; }

		long SessionId { get; set; }

		long UserId { get; set; }
		
		UserStatistic Statistic { get; set; }

		void ClearProfileData();

		void SetProfileData(long userId, long sessionId, string name, UserBalance balance, UserStatistic statistic);
		
		void SetSnProfile(IUserProfile profile);

		/// <summary>
		/// LevelProgress, Expirience and both level thresholds have only getters on this interface,
		/// so this method is the only member here through which the experience values can be given.
		/// </summary>
		void SetLevelProgress(long expirience, long previousLevelExpirience, long nextLevelExpirience);
	}
}
