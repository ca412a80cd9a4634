// Stand-in for the game's server extension: the game rooms (head-to-head with a stand-in opponent, jackpot, tournament), their turns, variables and results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gameplay.impl;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using UnityEngine;

namespace GameServer
{
    /// <summary>
    /// A search seats the player in a room: head-to-head with a stand-in who plays its own turns,
    /// jackpot in the template's shared room (the player's own variables go only to the player, as
    /// GetUserVariableResponse pushes), tournament after a short wait with stand-ins who play at the
    /// same time. Variables are pushed before a request's reply, as the client's state machines
    /// expect, except a tournament player's finish, which follows it. The server's time runs with
    /// the host's frames.
    /// </summary>
    public partial class Server
    {
        private const double TurnTimeLimit = 30000;
        private const float StepTime = 1f;
        private const float FarkleTime = 2f;
        private const float MatchTime = 2f;
        private const float WaitTime = 2f;
        private const float CountdownTime = 3f;
        private const int TournamentTurns = 3;
        private const int CollectScore = 300;
        private static readonly string[] StandInNames = { "Ann", "Ben", "Cid", "Dora", "Ed", "Fay", "Gus" };
        private static readonly string[] H2HRoomVariables = { "DICE", "SELECTED_DICE", "TURN_TIMER_START" };

        private readonly ScoringProcessor _scoring = new ScoringProcessor { Context = new ScoringContext() };
        private readonly System.Random _random = new System.Random();

        /// <summary>For tests: the dice of a player's next roll, else they are random.</summary>
        public int[] NextRoll;
        private readonly List<Game> _games = new List<Game>();
        private readonly List<(float due, Action action)> _schedule = new List<(float, Action)>();
        private Clock _clock;
        private float _time;
        private int _lastRoomId;

        private void MapRooms()
        {
            On<H2hSearchGameRequest>((p, r) => new H2hSearchGameResponse(Search(p, r.TemplateId, GameType.H2H, 0)));
            On<H2hSearchGameCancelRequest>((p, r) => new H2hSearchGameCancelResponse(Ok()));
            On<JackpotSearchGameRequest>((p, r) => new JackpotSearchGameResponse(Search(p, r.TemplateId, GameType.JACKPOT, 0)));
            On<TournamentSearchGameRequest>((p, r) => new TournamentSearchGameResponse(Search(p, r.TournamentId, GameType.TOURNAMENT, r.RoundId)));
            On<ClientReadyRequest>((p, r) => new ClientReadyResponse(Ready(p)));
            On<GetDiceRequest>((p, r) => Roll(p, r.Dice, null));
            On<GetCheatDiceRequest>((p, r) => Roll(p, r.Dice, r.CheatDice));
            On<CollectDiceRequest>((p, r) => new CollectDiceResponse(Collect(SeatOf(p), r.Dice)));

            var clock = new GameObject("GameServerClock");
            UnityEngine.Object.DontDestroyOnLoad(clock);
            _clock = clock.AddComponent<Clock>();
            _clock.Server = this;
        }

        private void StopRooms()
        {
            _schedule.Clear();
            UnityEngine.Object.Destroy(_clock.gameObject);
        }

        private void Tick(float deltaTime)
        {
            lock (_lock)
            {
                _time += deltaTime;
                var due = _schedule.Where(e => e.due <= _time).OrderBy(e => e.due).ToList();
                _schedule.RemoveAll(e => e.due <= _time);
                foreach (var entry in due)
                    entry.action();
            }
        }

        private void After(float seconds, Action action)
        {
            _schedule.Add((_time + seconds, action));
        }

        /// <summary>The player's own leave request, and room variables the player sets (a head-to-head selection).</summary>
        private void RoomRequest(Player player, IRequest request)
        {
            var seat = SeatOf(player);
            if (request is LeaveRoomRequest)
                Leave(player);
            else if (seat != null)
                foreach (var variable in ((SetRoomVariablesRequest)request).RoomVariables)
                    seat.Game.Room.SetVariable(variable);
        }

        private ErrorData Search(Player player, long templateId, GameType type, int roundNumber)
        {
            var template = Templates.FirstOrDefault(t => t.Id == templateId && t.GameType == type);
            var round = type != GameType.TOURNAMENT ? null : ((GameTemplateRoundResponse)Rounds(player, new GameTemplateRoundRequest(templateId)))
                .GameTemplatesRounds.FirstOrDefault(r => r.RoundNumber == roundNumber);
            if (template == null || (type == GameType.TOURNAMENT && round == null))
                return new ErrorData(ErrorCode.SEARCH_GAME_ERROR, "No such game");
            var cost = round != null ? round.Cost : template.Cost;
            if (player.Account.Profile.UserBalance.Chips < cost)
                return new ErrorData(ErrorCode.BALANCE_ERROR, "Not enough chips");

            Leave(player);
            Credit(player.Account, -cost, type == GameType.H2H ? BalanceTransactionType.START_H2H_GAME
                : type == GameType.JACKPOT ? BalanceTransactionType.START_JACKPOT_GAME : BalanceTransactionType.START_TOURNAMENT_GAME);
            if (type == GameType.H2H)
            {
                var game = NewGame(template, null);
                var seat = Sit(game, player);
                Sit(game, null);
                Join(seat);
                SetStatus(game, GameStatus.WAIT_CLIENT_READY);
            }
            else if (type == GameType.JACKPOT)
                JoinJackpot(player, template);
            else
                After(MatchTime, () => StartTournament(player, template, round));
            return Ok();
        }

        private Game NewGame(GameTemplate template, RoundTemplate round)
        {
            var game = new Game { Template = template, Round = round, Room = new SFSRoom(++_lastRoomId, template.Title, template.GameType.ToString()) };
            _games.Add(game);
            foreach (var variable in Variables(true, GameRoomVariable.GAME_STATUS, GameStatus.PREPARE, GameRoomVariable.FINISH_MAX_ROUND, game.Turns,
                GameRoomVariable.FINISH_MAX_SCORE, template.PointToWin, GameRoomVariable.TURN_TIME_LIMIT, TurnTimeLimit,
                GameRoomVariable.TURN_TIMER_START, 0.0, GameRoomVariable.CURRENT_PLAYER, 0, GameRoomVariable.DICE, new SFSArray(),
                GameRoomVariable.SELECTED_DICE, new SFSArray()))
                game.Room.SetVariable((RoomVariable)variable);
            return game;
        }

        /// <summary>Seats the player, or a stand-in when none is given, with fresh game variables.</summary>
        private Seat Sit(Game game, Player player)
        {
            var user = player != null ? player.User : StandIn(game.Seats.Count);
            var seat = new Seat { Game = game, Player = player, User = user };
            user.PlayerId = game.Seats.Count + 1;
            game.Seats.Add(seat);
            var fresh = new object[] { GameUserVariable.TOTAL_SCORE, 0, GameUserVariable.ROUND_SCORE, 0, GameUserVariable.ROUND_NUMBER, 0,
                GameUserVariable.SCORE_PANEL, new SFSArray(), GameUserVariable.GAME_STATUS, GameStatus.PREPARE, GameUserVariable.DICE, new SFSArray(),
                GameUserVariable.SELECTED_DICE, new SFSArray() };
            if (game.Type == GameType.JACKPOT)
                Publish(seat, fresh);
            else
                foreach (var variable in Variables(false, fresh))
                    user.SetVariable(variable);
            foreach (var other in Players(game))
                other.Session.UserEnterRoom(game.Room, user);
            game.Room.AddUser(user);
            return seat;
        }

        private static void Join(Seat seat)
        {
            seat.Joined = true;
            seat.Player.Session.RoomJoin(seat.Game.Room);
        }

        private SFSUser StandIn(int index)
        {
            var id = ++_lastUserId;
            var socialId = (10000000000100 + id).ToString();
            var user = new SFSUser((int)id, socialId);
            var profile = new ProfileDataResponse(new UserProfile(SocialNetworkType.NONE, socialId, StandInNames[index % StandInNames.Length], "Stand-in",
                Picture(socialId, SocialNetworkType.FACEBOOK)), new UserStatistic(0, 0, 0, 0), new UserBalance(0, 1 + index, 0), new ArrayList(),
                0, id, 0, 2 + index, ExperiencePerLevel);
            var data = new SFSObject();
            data.PutClass("data", profile);
            user.SetVariable(new SFSUserVariable(GameUserVariable.PROFILE.ToString(), data));
            return user;
        }

        private void JoinJackpot(Player player, GameTemplate template)
        {
            var game = _games.FirstOrDefault(g => g.Template == template);
            if (game == null)
            {
                game = NewGame(template, null);
                game.Pot = template.Win;
                var seeded = _accounts.Values.Distinct().Where(a => a.Profile.UserProfile.Avatar != null).Select(a => a.Profile).ToList();
                game.Feed = seeded.Select((p, i) => new LiveFeed { UserId = p.UserId, UserImage = p.UserProfile.Avatar, Date = Date(i + 1), Score = 1200 + 900 * i }).ToList();
                var last = seeded.Last();
                game.Room.SetVariable(new SFSRoomVariable(GameRoomVariable.JACKPOT_LAST_WINNER.ToString(),
                    Classes(new[] { new LastWinner { FirstName = last.UserProfile.FirstName, UserImage = last.UserProfile.Avatar, Date = Date(60), Score = template.PointToWin } })));
                game.Room.SetVariable(new SFSRoomVariable(GameRoomVariable.JACKPOT_LIVE_FEED.ToString(), Classes(game.Feed)));
            }
            game.Pot += template.Cost;
            RoomVariables(game, GameRoomVariable.JACKPOT_BALANCE, game.Pot);
            Join(Sit(game, player));
        }

        private void StartTournament(Player player, GameTemplate template, RoundTemplate round)
        {
            if (!_players.ContainsValue(player) || SeatOf(player) != null)
                return;
            var game = NewGame(template, round);
            var seat = Sit(game, player);
            while (game.Seats.Count < round.UserSize)
                Sit(game, null);
            Join(seat);
        }

        /// <summary>
        /// Head-to-head starts with the player's turn; a tournament waits for its other players,
        /// counts down, then everybody plays; a jackpot game starts at once.
        /// </summary>
        private ErrorData Ready(Player player)
        {
            var seat = SeatOf(player);
            if (seat == null)
                return new ErrorData(ErrorCode.GENERIC_ERROR, "Not in a game");
            var game = seat.Game;
            if (game.Type == GameType.JACKPOT)
                Publish(seat, GameUserVariable.GAME_STATUS, GameStatus.STARTED);
            else if (game.Type == GameType.H2H && game.Status == GameStatus.WAIT_CLIENT_READY)
            {
                game.Status = GameStatus.STARTED;
                StartTurn(game.Seats[0], GameRoomVariable.GAME_STATUS, GameStatus.STARTED);
            }
            else if (game.Type == GameType.TOURNAMENT && game.Status == GameStatus.PREPARE)
            {
                SetStatus(game, GameStatus.WAIT_CLIENT_READY);
                After(WaitTime, () => SetStatus(game, GameStatus.PREPARE_STARTED));
                After(WaitTime + CountdownTime, () =>
                {
                    foreach (var each in game.Seats)
                        Publish(each, GameUserVariable.GAME_STATUS, GameStatus.STARTED);
                    SetStatus(game, GameStatus.STARTED);
                    foreach (var standIn in game.Seats.Where(s => s.Player == null))
                        After(StepTime, () => StandInStep(standIn));
                });
            }
            return Ok();
        }

        private SerializableSFSType Roll(Player player, IList<int> selected, IList<int> cheat)
        {
            var seat = SeatOf(player);
            var error = seat == null || !OnTurn(seat) ? new ErrorData(ErrorCode.ROLL_DICE_ERROR, "Not your turn") : SetAside(seat, selected);
            if (error != null)
                return new GetDiceResponse(new ArrayList(), false, error);
            var farkle = RollDice(seat, cheat);
            return new GetDiceResponse(new ArrayList(seat.Dice), farkle, Ok());
        }

        /// <summary>
        /// A turn's first roll takes no dice and opens its score panel; later rolls set aside a
        /// scoring selection of the dice on the table, and a roll after all six scored is six new dice.
        /// </summary>
        private ErrorData SetAside(Seat seat, IList<int> selected)
        {
            if (seat.Dice.Count == 0)
            {
                if (selected.Count > 0)
                    return new ErrorData(ErrorCode.SELECTED_DICE_ERROR, "No dice on the table");
                seat.Panels.Add(new ScorePanel());
                seat.Left = 6;
                return null;
            }
            var error = Score(seat, selected);
            if (error != null)
                return error;
            seat.Saved.Add(selected.ToList());
            seat.Left = seat.Dice.Count - selected.Count;
            if (seat.Left == 0)
            {
                seat.Left = 6;
                seat.Saved.Clear();
            }
            return null;
        }

        private ErrorData Score(Seat seat, IList<int> selected)
        {
            var left = seat.Dice.ToList();
            var best = _scoring.GetBestScoringMatchSet(selected);
            if (selected.Count == 0 || !selected.All(left.Remove) || best == null || best.Sum(m => m.Dice.Count()) != selected.Count)
                return new ErrorData(ErrorCode.SELECTED_DICE_ERROR, "The selection does not score");
            seat.TurnScore += best.Sum(m => m.Score);
            seat.Panels.Last().Label += _scoring.GetBonusScore(best);
            return null;
        }

        /// <returns>Whether the roll is a farkle, which ends the turn.</returns>
        private bool RollDice(Seat seat, IList<int> cheat)
        {
            seat.Dice = (cheat ?? (seat.Player != null ? NextRoll : null) ?? Enumerable.Range(0, seat.Left).Select(i => _random.Next(1, 7))).ToList();
            if (seat.Player != null)
                NextRoll = null;
            seat.Selection = null;
            var farkle = !_scoring.AnyScoringCombination(seat.Dice);
            var panel = seat.Panels.Last();
            panel.Farkle = farkle;
            panel.Score = farkle ? 0 : seat.TurnScore;
            Publish(seat, GameUserVariable.DICE, Ints(seat.Dice), GameUserVariable.SCORE_PANEL, Classes(seat.Panels),
                GameUserVariable.ROUND_SCORE, panel.Score, GameUserVariable.TURN_TIMER_START, Now());
            Watch(seat);
            if (farkle)
                EndTurn(seat, FarkleTime);
            return farkle;
        }

        private ErrorData Collect(Seat seat, IList<int> selected)
        {
            var error = seat == null || !OnTurn(seat) || seat.Dice.Count == 0 ? new ErrorData(ErrorCode.COLLECT_DICE_ERROR, "Nothing to collect")
                : Score(seat, selected);
            if (error != null)
                return error;
            seat.Total += seat.TurnScore;
            seat.Panels.Last().Score = seat.TurnScore;
            Publish(seat, GameUserVariable.TOTAL_SCORE, seat.Total, GameUserVariable.SCORE_PANEL, Classes(seat.Panels), GameUserVariable.ROUND_SCORE, seat.TurnScore,
                GameUserVariable.DICE, new SFSArray());
            EndTurn(seat, 0);
            return Ok();
        }

        private void EndTurn(Seat seat, float pause)
        {
            var game = seat.Game;
            seat.Turns++;
            seat.Dice = new List<int>();
            seat.Saved.Clear();
            seat.Selection = null;
            seat.TurnScore = 0;
            seat.Stamp++;
            if (game.Type == GameType.TOURNAMENT && seat.Player == null && seat.Turns < game.Turns)
                After(pause + StepTime, () => StandInStep(seat));
            if (game.Type == GameType.H2H && pause > 0)
                After(pause, () => PassTurn(game));
            else if (game.Type == GameType.H2H)
                PassTurn(game);
            else if (game.Type == GameType.JACKPOT && (seat.Total >= game.Template.PointToWin || seat.Turns >= game.Turns))
                FinishJackpot(seat);
            else if (game.Type == GameType.TOURNAMENT)
            {
                Publish(seat, GameUserVariable.ROUND_NUMBER, seat.Turns);
                if (seat.Turns >= game.Turns)
                    After(0, () => FinishTurns(seat));
            }
        }

        private void PassTurn(Game game)
        {
            if (game.Over)
                return;
            if (game.Seats.All(s => s.Turns >= game.Turns) || game.Seats.Any(s => s.Total >= game.Template.PointToWin))
            {
                FinishH2H(game);
                return;
            }
            var current = game.Seats.IndexOf(game.Current);
            StartTurn(game.Seats[(current + 1) % game.Seats.Count]);
        }

        private void StartTurn(Seat seat, params object[] more)
        {
            var game = seat.Game;
            game.Current = seat;
            RoomVariables(game, new object[] { GameRoomVariable.SELECTED_DICE, new SFSArray(),
                GameRoomVariable.CURRENT_PLAYER, seat.User.PlayerId, GameRoomVariable.TURN_TIMER_START, Now() }.Concat(more).ToArray());
            Watch(seat);
            if (seat.Player == null)
                After(StepTime, () => StandInStep(seat));
        }

        /// <summary>
        /// A head-to-head player who lets the time limit pass without acting loses the turn; the
        /// server waits a step longer than the client, which stops the turn on its own.
        /// </summary>
        private void Watch(Seat seat)
        {
            var stamp = ++seat.Stamp;
            if (seat.Game.Type == GameType.H2H && seat.Player != null)
                After((float)(TurnTimeLimit / 1000) + StepTime, () =>
                {
                    if (seat.Stamp != stamp || !OnTurn(seat))
                        return;
                    if (seat.Panels.Count > 0 && seat.Dice.Count > 0)
                        seat.Panels.Last().Score = 0;
                    Publish(seat, GameUserVariable.SCORE_PANEL, Classes(seat.Panels), GameUserVariable.ROUND_SCORE, 0);
                    EndTurn(seat, 0);
                });
        }

        /// <summary>A stand-in rolls, sets aside the best scoring dice, and banks once its turn makes 300.</summary>
        private void StandInStep(Seat seat)
        {
            if (!OnTurn(seat))
                return;
            if (seat.Dice.Count > 0 && seat.Selection == null)
            {
                seat.Selection = _scoring.GetBestScoringMatchSet(seat.Dice).SelectMany(m => m.Dice).ToList();
                Publish(seat, GameUserVariable.SELECTED_DICE, Groups(seat.Saved.Concat(new[] { seat.Selection })));
            }
            else if (seat.Dice.Count > 0 && seat.TurnScore + _scoring.GetBestScoringMatchSet(seat.Selection).Sum(m => m.Score) >= CollectScore)
            {
                Collect(seat, seat.Selection);
                return;
            }
            else if (SetAside(seat, seat.Selection ?? new List<int>()) == null && RollDice(seat, null))
                return;
            After(StepTime, () => StandInStep(seat));
        }

        private void FinishTurns(Seat seat)
        {
            var game = seat.Game;
            seat.Finished = true;
            Publish(seat, GameUserVariable.GAME_STATUS, GameStatus.FINISH);
            if (!game.Seats.All(s => s.Finished) || game.Over)
                return;
            game.Over = true;
            var places = game.Seats.OrderByDescending(s => s.Total).ToList();
            foreach (var each in places)
                Publish(each, GameUserVariable.PLACE, places.IndexOf(each));
            foreach (var each in places.Where(s => s.Player != null))
                Pay(each, each == places[0] ? game.Round.Prize : 0, BalanceTransactionType.WIN_TOURNAMENT_GAME);
            End(game, places[0]);
        }

        private void FinishH2H(Game game)
        {
            game.Over = true;
            var winner = game.Seats.OrderByDescending(s => s.Total).First();
            foreach (var seat in game.Seats.Where(s => s.Player != null))
                Pay(seat, seat == winner ? game.Template.Win : 0, BalanceTransactionType.WIN_H2H_GAME);
            End(game, winner);
        }

        private void FinishJackpot(Seat seat)
        {
            var game = seat.Game;
            var win = seat.Total >= game.Template.PointToWin;
            Publish(seat, GameUserVariable.WINNER, win);
            Pay(seat, win ? game.Pot : 0, BalanceTransactionType.WIN_JACKPOT_GAME);
            Publish(seat, GameUserVariable.GAME_STATUS, GameStatus.FINISH);
            RemoveSeat(seat);
            var profile = seat.Player.Account.Profile;
            game.Feed.Insert(0, new LiveFeed { UserId = profile.UserId, UserImage = profile.UserProfile.Avatar, Date = Date(0), Score = seat.Total });
            RoomVariables(game, GameRoomVariable.JACKPOT_LIVE_FEED, Classes(game.Feed.Take(10)));
            if (!win)
                return;
            game.Pot = game.Template.Win;
            RoomVariables(game, GameRoomVariable.JACKPOT_BALANCE, game.Pot, GameRoomVariable.JACKPOT_LAST_WINNER,
                Classes(new[] { new LastWinner { FirstName = profile.UserProfile.FirstName, UserImage = profile.UserProfile.Avatar, Date = Date(0), Score = seat.Total } }));
            foreach (var other in _players.Values.Where(p => p != seat.Player))
                Send(other, ServiceType.JACKPOT, new FinishJackpotPush(game.Template));
        }

        /// <summary>BALANCE is the balance before the prize, which the account then gets.</summary>
        private void Pay(Seat seat, double prize, BalanceTransactionType transaction)
        {
            Publish(seat, GameUserVariable.BALANCE, seat.Player.Account.Profile.UserBalance.Chips, GameUserVariable.PRIZE, prize);
            if (prize > 0)
                Credit(seat.Player.Account, prize, transaction);
        }

        private void End(Game game, Seat winner)
        {
            RoomVariables(game, GameRoomVariable.WINNER_PLAYER, winner.User.Id, GameRoomVariable.FINISH_TYPE, GameFinishType.NORMAL);
            SetStatus(game, GameStatus.FINISH);
            foreach (var seat in game.Seats.ToList())
                RemoveSeat(seat);
            _games.Remove(game);
        }

        /// <summary>A player leaving ends a head-to-head or tournament game; the jackpot room stays for the others.</summary>
        private void Leave(Player player)
        {
            var seat = SeatOf(player);
            if (seat == null)
                return;
            var game = seat.Game;
            RemoveSeat(seat);
            if (game.Type != GameType.JACKPOT)
            {
                game.Over = true;
                _games.Remove(game);
            }
        }

        private void RemoveSeat(Seat seat)
        {
            var game = seat.Game;
            foreach (var player in Players(game))
                player.Session.UserExitRoom(game.Room, seat.User);
            game.Seats.Remove(seat);
            game.Room.RemoveUser(seat.User);
        }

        private bool OnTurn(Seat seat)
        {
            var game = seat.Game;
            return !game.Over && !seat.Finished && game.Seats.Contains(seat)
                && (game.Type == GameType.JACKPOT || game.Status == GameStatus.STARTED) && (game.Type != GameType.H2H || game.Current == seat);
        }

        private Seat SeatOf(Player player)
        {
            return _games.SelectMany(g => g.Seats).FirstOrDefault(s => s.Player == player);
        }

        private static IEnumerable<Player> Players(Game game)
        {
            return game.Seats.Where(s => s.Joined).Select(s => s.Player).ToList();
        }

        private void SetStatus(Game game, GameStatus status)
        {
            game.Status = status;
            RoomVariables(game, GameRoomVariable.GAME_STATUS, status);
        }

        private void RoomVariables(Game game, params object[] pairs)
        {
            var variables = Variables(true, pairs).ToList();
            foreach (var variable in variables)
                game.Room.SetVariable((RoomVariable)variable);
            foreach (var player in Players(game))
                player.Session.RoomVariablesUpdate(game.Room, variables.Select(v => v.Name));
        }

        /// <summary>
        /// A seat's variables: head-to-head keeps the dice and timer in the room; a jackpot player
        /// gets them as a GetUserVariableResponse of [name, value] arrays; else they are user variables.
        /// </summary>
        private void Publish(Seat seat, params object[] pairs)
        {
            var game = seat.Game;
            var inRoom = new List<object>();
            var own = new List<object>();
            for (var i = 0; i < pairs.Length; i += 2)
                (game.Type == GameType.H2H && H2HRoomVariables.Contains(pairs[i].ToString()) ? inRoom : own).AddRange(new[] { pairs[i], pairs[i + 1] });
            if (inRoom.Count > 0)
                RoomVariables(game, inRoom.ToArray());
            var variables = Variables(false, own.ToArray()).ToList();
            if (game.Type == GameType.JACKPOT)
            {
                var array = new SFSArray();
                foreach (var variable in variables)
                    array.AddSFSArray(((SFSUserVariable)variable).ToSFSArray());
                if (seat.Player != null)
                    Send(seat.Player, ServiceType.GAME_PLAY, new GetUserVariableResponse { Variables = array.ToBinary().Bytes });
                return;
            }
            foreach (var variable in variables)
                seat.User.SetVariable(variable);
            if (variables.Count > 0)
                foreach (var player in Players(game))
                    player.Session.UserVariablesUpdate(seat.User, variables.Select(v => v.Name));
        }

        /// <summary>Name and value pairs; names are the enum members, enum values go as ints.</summary>
        private static IEnumerable<UserVariable> Variables(bool room, params object[] pairs)
        {
            for (var i = 0; i < pairs.Length; i += 2)
            {
                var value = pairs[i + 1] is Enum ? Convert.ToInt32(pairs[i + 1]) : pairs[i + 1];
                yield return room ? new SFSRoomVariable(pairs[i].ToString(), value) : new SFSUserVariable(pairs[i].ToString(), value);
            }
        }

        private static SFSArray Ints(IEnumerable<int> values)
        {
            var array = new SFSArray();
            foreach (var value in values)
                array.AddInt(value);
            return array;
        }

        private static SFSArray Groups(IEnumerable<IEnumerable<int>> groups)
        {
            var array = new SFSArray();
            foreach (var group in groups)
                array.AddSFSArray(Ints(group));
            return array;
        }

        private static SFSArray Classes(IEnumerable<object> values)
        {
            var array = new SFSArray();
            foreach (var value in values)
                array.AddClass(value);
            return array;
        }

        private double Now()
        {
            return _time * 1000.0;
        }

        private static long Date(int minutesAgo)
        {
            return DateTimeOffset.UtcNow.AddMinutes(-minutesAgo).ToUnixTimeMilliseconds();
        }

        private class Clock : MonoBehaviour
        {
            public Server Server;

            public void Update()
            {
                Server.Tick(Time.deltaTime);
            }
        }

        private class Game
        {
            public SFSRoom Room;
            public GameTemplate Template;
            public RoundTemplate Round;
            public GameStatus Status;
            public readonly List<Seat> Seats = new List<Seat>();
            public Seat Current;
            public bool Over;
            public double Pot;
            public List<LiveFeed> Feed;

            public GameType Type { get { return Template.GameType; } }

            /// <summary>Turns each player has: a tournament's own count, else the template's.</summary>
            public int Turns { get { return Type == GameType.TOURNAMENT ? TournamentTurns : Template.RoundNumber; } }
        }

        private class Seat
        {
            public Game Game;
            public Player Player;
            public SFSUser User;
            public List<int> Dice = new List<int>();
            public List<int> Selection;
            public readonly List<List<int>> Saved = new List<List<int>>();
            public readonly List<ScorePanel> Panels = new List<ScorePanel>();
            public int Left;
            public int TurnScore;
            public int Total;
            public int Turns;
            public int Stamp;
            public bool Finished;
            public bool Joined;
        }
    }
}
