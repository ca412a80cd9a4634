// Stand-in for the game's server extension: the PROFILE, LOBBY, TOURNAMENT top rating, BONUS and GIFT requests, level-ups and pushes, and the templates, players and gifts the server holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using Sfs2X.Protocol.Serialization;

namespace GameServer
{
    public partial class Server
    {
        private const double BonusAmount = 500;
        private const double SocialLoginBonus = 1000;
        private const double LevelUpBonus = 500;
        private static readonly TimeSpan BonusPeriod = TimeSpan.FromHours(1);

        /// <summary>The lobby's games, by level.</summary>
        private static readonly List<GameTemplate> Templates = new List<GameTemplate>
        {
            new GameTemplate(1, "Beginner Duel", 100, 190, 2000, 1, 1, GameType.H2H, "templates", "h2h_beginner"),
            new GameTemplate(2, "Lucky Jackpot", 200, 1000, 3000, 1, 1, GameType.JACKPOT, "templates", "jackpot_lucky"),
            new GameTemplate(3, "Rookie Cup", 500, 1500, 2000, 2, 2, GameType.TOURNAMENT, "templates", "tournament_rookie"),
            new GameTemplate(4, "Pro Duel", 1000, 1900, 3000, 1, 3, GameType.H2H, "templates", "h2h_pro"),
            new GameTemplate(5, "High Roller Jackpot", 2500, 20000, 4000, 1, 5, GameType.JACKPOT, "templates", "jackpot_high"),
            new GameTemplate(6, "Masters Cup", 5000, 15000, 4000, 2, 8, GameType.TOURNAMENT, "templates", "tournament_masters")
        };

        /// <summary>Each new account finds these waiting.</summary>
        private static readonly List<DailyGift> Gifts = new List<DailyGift>
        {
            new DailyGift(100, "Bea Sample", Picture("10000000000002", SocialNetworkType.FACEBOOK)),
            new DailyGift(150, "Carl Sample", Picture("10000000000003", SocialNetworkType.FACEBOOK))
        };

        /// <summary>Other players, past the tutorials, two of them the Facebook stand-in user's friends.</summary>
        private void SeedPlayers()
        {
            NewAccount("10000000000002", "Bea", "Sample", SocialNetworkType.FACEBOOK, 4, 12000).Profile.UserStatistic = new UserStatistic(20, 11, 41000, 14);
            NewAccount("10000000000003", "Carl", "Sample", SocialNetworkType.FACEBOOK, 7, 54000).Profile.UserStatistic = new UserStatistic(55, 30, 96000, 31);
            NewAccount("guest-eve", "Eve", "Player", SocialNetworkType.NONE, 2, 150).Profile.UserStatistic = new UserStatistic(4, 6, 9000, 2);
            foreach (var account in _accounts.Values)
                account.TutorialStatus = "GameplayTutorial,LobbyTutorial,";
        }

        private void MapHandlers()
        {
            On<ProfileDataRequest>((p, r) =>
            {
                SetProfileVariable(p);
                return p.Account.Profile;
            });
            On<GetTutorialStatusRequest>((p, r) => new GetTutorialStatusResponse(p.Account.TutorialStatus));
            On<SaveTutorialStatusRequest>((p, r) =>
            {
                p.Account.TutorialStatus = r.Status;
                return new SaveTutorialStatusResponse(Ok());
            });
            On<LoginSocialNetworkAccountRequest>(LoginSocialAccount);
            On<LogoutSocialNetworkAccountRequest>((p, r) => new LogoutSocialNetworkAccountResponse(
                _accounts.ContainsKey(r.GuestId ?? string.Empty) ? Ok() : new ErrorData(ErrorCode.GENERIC_ERROR, "Unknown account")));
            On<ValidateExistSnIdRequest>((p, r) => new ValidateExistSnIdResponse(
                new Hashtable(r.SnIds.Where(_accounts.ContainsKey).Distinct().ToDictionary(id => id, id => _accounts[id].Profile.UserBalance.Level))));

            On<UserGameTemplateIndexRequest>((p, r) => new UserGameTemplateIndexResponse(
                Templates.Count, Math.Max(0, Templates.FindLastIndex(t => t.GameLevel <= r.CurrentUserLevel))));
            On<GameTemplatePageRequest>((p, r) => new GameTemplatePageResponse(
                new ArrayList(Templates.Skip(r.Page * r.Size).Take(r.Size).ToList()), r.Page));
            On<GameTemplateRequest>((p, r) => new GameTemplateResponse(Templates.FirstOrDefault(t => t.Id == r.TemplateId)));
            On<GameTemplateRoundRequest>(Rounds);
            On<GameLeaderBoardRequest>(LeaderBoardRows);
            On<GetTopRatingTournamentRequest>(TopRating);

            On<AvailableBonusRequest>((p, r) => new AvailableBonusResponse(SecondsToBonus(p.Account), p.Account.BonusCount));
            On<CollectBonusRequest>(CollectBonus);

            On<GetDailyGiftRequest>((p, r) => new GetDailyGiftResponse(new ArrayList(p.Account.Gifts)));
            On<CollectDailyGiftRequest>(CollectDailyGift);
        }

        /// <summary>
        /// What a finished game does to the account of the social id (tests and game rooms call
        /// it): raises its level, pays the level-up bonus per level and unlocks the games of the
        /// levels reached, told in the level-up progress push.
        /// </summary>
        public void LevelUp(string socialId, int levels)
        {
            lock (_lock)
            {
                var account = _accounts[socialId];
                var profile = account.Profile;
                var from = profile.UserBalance.Level;
                var level = from + levels;
                profile.UserBalance.Level = level;
                profile.UserBalance.Experience = profile.PreviousExperience = ExperiencePerLevel * (level - 1);
                profile.NextLevel = level + 1;
                profile.NextExperience = ExperiencePerLevel * level;
                Credit(account, LevelUpBonus * levels, BalanceTransactionType.LEVEL_UP_BONUS,
                    new ArrayList(Templates.Where(t => t.GameLevel > from && t.GameLevel <= level).ToList()));
            }
        }

        /// <summary>Sends a push (a game's result) to every session of the account of the social id.</summary>
        public void Push(string socialId, ServiceType service, SerializableSFSType message)
        {
            lock (_lock)
            {
                foreach (var player in _players.Values.Where(p => p.Account == _accounts[socialId]))
                    Send(player, service, message);
            }
        }

        /// <summary>
        /// Links the social id to the guest's account; a social id that has its own account
        /// already is not merged.
        /// </summary>
        private SerializableSFSType LoginSocialAccount(Player player, LoginSocialNetworkAccountRequest request)
        {
            Account guest;
            if (string.IsNullOrEmpty(request.SocialNumberId) || !_accounts.TryGetValue(request.GuestId ?? string.Empty, out guest))
                return new LoginSocialNetworkAccountResponse(false, false, new ErrorData(ErrorCode.GENERIC_ERROR, "Unknown guest"));
            if (_accounts.ContainsKey(request.SocialNumberId))
                return new LoginSocialNetworkAccountResponse(false, false, Ok());

            _accounts[request.SocialNumberId] = guest;
            guest.Profile.UserProfile = new UserProfile(request.SocialNetworkType, request.SocialNumberId, request.FirstName, request.LastName,
                Picture(request.SocialNumberId, request.SocialNetworkType));
            Credit(guest, SocialLoginBonus, BalanceTransactionType.BONUS_LOGIN_SOCIAL_NETWORK);
            return new LoginSocialNetworkAccountResponse(true, true, Ok());
        }

        /// <summary>A tournament's rounds; a round is available when the balance covers its cost.</summary>
        private SerializableSFSType Rounds(Player player, GameTemplateRoundRequest request)
        {
            var template = Templates.FirstOrDefault(t => t.Id == request.GameTemplateId && t.GameType == GameType.TOURNAMENT);
            var rounds = new ArrayList();
            for (var i = 1; template != null && i <= template.RoundNumber; i++)
            {
                var cost = template.Cost * i;
                rounds.Add(new RoundTemplate(template.Id * 10 + i, template.Title + " round " + i, null, cost, template.Win * i, i, 4 * i,
                    player.Account.Profile.UserBalance.Chips >= cost));
            }
            return new GameTemplateRoundResponse(rounds, null);
        }

        /// <summary>No friend ids asks for every player; else the friends and the asker.</summary>
        private SerializableSFSType LeaderBoardRows(Player player, GameLeaderBoardRequest request)
        {
            var friends = request.FriendsSnIds;
            var rows = _accounts.Values.Distinct()
                .Where(a => friends.Count == 0 || a == player.Account || friends.Contains(a.Profile.UserProfile.SocialNumberId))
                .OrderByDescending(a => a.Profile.UserBalance.Level).ThenByDescending(a => a.Profile.UserBalance.Chips)
                .Take(request.Size)
                .Select(a => new LeaderBoard
                {
                    UserId = a.Profile.UserId,
                    FirstName = a.Profile.UserProfile.FirstName,
                    LastName = a.Profile.UserProfile.LastName,
                    Level = a.Profile.UserBalance.Level,
                    Balance = a.Profile.UserBalance.Chips,
                    Avatar = a.Profile.UserProfile.Avatar
                });
            return new GameLeaderBoardResponse(new ArrayList(rows.ToList()));
        }

        private SerializableSFSType TopRating(Player player, GetTopRatingTournamentRequest request)
        {
            var rows = Templates.Any(t => t.Id == request.GameTemplateId && t.GameType == GameType.TOURNAMENT)
                ? _accounts.Values.Distinct().OrderByDescending(a => a.Profile.UserStatistic.Rating)
                    .Take(request.TopRatingType == TopRatingLimitType.TOP_3 ? 3 : 100)
                    .Select(a => new UserRating(a.Profile.UserId, a.Profile.UserProfile.FirstName, a.Profile.UserProfile.LastName,
                        a.Profile.UserProfile.Avatar, a.Profile.UserStatistic.Rating)).ToList()
                : new List<UserRating>();
            return new GetTopRatingTournamentResponse(new ArrayList(rows));
        }

        private static int SecondsToBonus(Account account)
        {
            return Math.Max(0, (int)Math.Ceiling((account.NextBonus - DateTime.UtcNow).TotalSeconds));
        }

        private SerializableSFSType CollectBonus(Player player, CollectBonusRequest request)
        {
            var account = player.Account;
            if (SecondsToBonus(account) > 0)
                return new CollectBonusResponse(0, SecondsToBonus(account), null, new ErrorData(ErrorCode.COLLECT_BONUS_ERROR, "The bonus is not ready yet"));

            account.NextBonus = DateTime.UtcNow + BonusPeriod;
            account.BonusCount++;
            Credit(account, BonusAmount, BalanceTransactionType.COLLECT_BONUS);
            return new CollectBonusResponse(BonusAmount, SecondsToBonus(account), null, Ok());
        }

        /// <summary>Gifts carry no token, so a collect takes the oldest waiting gift.</summary>
        private SerializableSFSType CollectDailyGift(Player player, CollectDailyGiftRequest request)
        {
            var gifts = player.Account.Gifts;
            if (gifts.Count == 0)
                return new CollectDailyGiftResponse(request.GitfToken, new ErrorData(ErrorCode.COLLECT_GIFT_ERROR, "No gift to collect"));

            var gift = gifts[0];
            gifts.RemoveAt(0);
            Credit(player.Account, gift.GitfAmount, BalanceTransactionType.COLLECT_DAILY_GIFT);
            return new CollectDailyGiftResponse(request.GitfToken, Ok());
        }
    }
}
