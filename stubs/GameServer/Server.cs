// Stand-in for the game's SmartFox server and its extension: an in-process server that the SmartFox replacement reaches at the network config's host and port.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.impl;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Server;
using UnityEngine;

namespace GameServer
{
    /// <summary>
    /// Logs users in by social id (making their account on first sight) and answers each
    /// extension request with the reply its handler builds, under the request's service name and
    /// uuid, in the BaseCommand form the client's SmartFoxProxy reads. The web stand-ins know
    /// users and credit coins through its accounts.
    /// </summary>
    public partial class Server : ISFSServer, Web.IGameAccounts
    {
        private const double StartChips = 5000;
        private const long ExperiencePerLevel = 1000;

        private readonly BinarySerializer _serializer = new BinarySerializer();
        private readonly Dictionary<Type, Func<Player, SerializableSFSType, SerializableSFSType>> _handlers =
            new Dictionary<Type, Func<Player, SerializableSFSType, SerializableSFSType>>();
        // By social id; a merged social account is a second key for the same account.
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private readonly Dictionary<ServerSession, Player> _players = new Dictionary<ServerSession, Player>();
        private readonly HashSet<ServerSession> _sessions = new HashSet<ServerSession>();
        private readonly object _lock = new object();
        private readonly string _host;
        private readonly int _port;
        private long _lastUserId;
        private long _lastSessionId;

        private Server(string host, int port)
        {
            _host = host;
            _port = port;
            MapHandlers();
            MapRooms();
            SeedPlayers();
        }

        /// <summary>
        /// A new server with fresh state, registered at the tcp endpoint of the network config
        /// shipped next to the program (it replaces any server there), whose accounts it hands to the web stand-ins.
        /// </summary>
        public static Server Start()
        {
            if (DefaultSFSDataSerializer.RunningAssembly == null)
                DefaultSFSDataSerializer.RunningAssembly = typeof(BaseCommand).Assembly;

            var endpoint = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "network-config.xml"))
                .Descendants("endpoint").First(e => (string)e.Attribute("type") == "tcp");
            var server = new Server((string)endpoint.Element("host"), (int)endpoint.Element("port"));
            ServerRegistry.Register(server._host, server._port, server);
            Web.WebServer.Accounts = server;
            return server;
        }

        /// <summary>Unregisters and drops every connection: the clients see the connection lost.</summary>
        public void Stop()
        {
            ServerRegistry.Unregister(_host, _port);
            lock (_lock)
            {
                StopRooms();
                foreach (var session in _sessions)
                    session.Drop("server stopped");
                _sessions.Clear();
                _players.Clear();
            }
        }

        public void OnConnect(ServerSession session)
        {
            lock (_lock)
                _sessions.Add(session);
        }

        public void OnDisconnect(ServerSession session)
        {
            lock (_lock)
            {
                Player player;
                if (_players.TryGetValue(session, out player))
                    Leave(player);
                _sessions.Remove(session);
                _players.Remove(session);
            }
        }

        public void OnRequest(ServerSession session, IRequest request)
        {
            lock (_lock)
            {
                Player player;
                _players.TryGetValue(session, out player);
                if (request is LoginRequest)
                    Login(session, (LoginRequest)request);
                else if (request is LogoutRequest && player != null)
                {
                    _players.Remove(session);
                    session.Logout();
                }
                else if (request is ExtensionRequest && player != null)
                    Extension(player, (ExtensionRequest)request);
                else if ((request is LeaveRoomRequest || request is SetRoomVariablesRequest) && player != null)
                    RoomRequest(player, request);
                else
                    Debug.LogWarning("Game server: ignored " + request.GetType().Name);
            }
        }

        private void Login(ServerSession session, LoginRequest request)
        {
            var command = request.Params == null ? null : _serializer.Deserialize(request.Params).Body as LoginCommand;
            if (string.IsNullOrEmpty(request.UserName) || command == null)
            {
                session.LoginError("A login needs a user name and its login command");
                return;
            }

            Account account;
            if (!_accounts.TryGetValue(request.UserName, out account))
                account = NewAccount(request.UserName, command.FirstName, command.LastName, command.SocialNetworkType);
            account.Profile.SessionId = ++_lastSessionId;

            var player = new Player { Session = session, User = new SFSUser((int)account.Profile.UserId, request.UserName), Account = account };
            _players[session] = player;
            session.Login(player.User);
        }

        private void Extension(Player player, ExtensionRequest request)
        {
            var command = _serializer.Deserialize(request.Params);
            Func<Player, SerializableSFSType, SerializableSFSType> handler;
            if (command.Body == null || !_handlers.TryGetValue(command.Body.GetType(), out handler))
            {
                Debug.LogWarning("Game server: no handler for " + request.ExtCmd);
                return;
            }
            Send(player, command.ServiceType, handler(player, command.Body), command.Uuid);
        }

        private void On<T>(Func<Player, T, SerializableSFSType> handler) where T : SerializableSFSType
        {
            _handlers[typeof(T)] = (player, request) => handler(player, (T)request);
        }

        private void Send(Player player, ServiceType service, SerializableSFSType body, string uuid = null)
        {
            player.Session.ExtensionResponse(service.ToString(), _serializer.Serialize(new BaseCommand(VersionType.V1, service, body, uuid)));
        }

        /// <summary>The PROFILE user variable holds the profile reply under "data".</summary>
        private static void SetProfileVariable(Player player)
        {
            var data = new SFSObject();
            data.PutClass("data", player.Account.Profile);
            player.User.SetVariable(new SFSUserVariable(GameUserVariable.PROFILE.ToString(), data));
            player.Session.UserVariablesUpdate(player.User, new[] { GameUserVariable.PROFILE.ToString() });
        }

        /// <summary>Adds to the balance and tells every session of the account: PROFILE, then the progress push.</summary>
        private void Credit(Account account, double amount, BalanceTransactionType transaction, ArrayList unlocked = null)
        {
            var profile = account.Profile;
            profile.UserBalance.Chips += amount;
            foreach (var player in _players.Values.Where(p => p.Account == account))
            {
                SetProfileVariable(player);
                Send(player, ServiceType.PROFILE, new ProgressDataPush(profile.UserBalance, transaction, amount,
                    profile.PreviousExperience, profile.NextLevel, profile.NextExperience, unlocked ?? new ArrayList()));
            }
        }

        public string SocialId(string userId)
        {
            lock (_lock)
                return AccountOf(userId).Profile.UserProfile.SocialNumberId;
        }

        public void Credit(string userId, long coins, string transaction)
        {
            lock (_lock)
                Credit(AccountOf(userId), coins, (BalanceTransactionType)Enum.Parse(typeof(BalanceTransactionType), transaction));
        }

        private Account AccountOf(string userId)
        {
            return _accounts.Values.First(a => a.Profile.UserId.ToString() == userId);
        }

        private Account NewAccount(string socialId, string firstName, string lastName, SocialNetworkType network, int level = 1, double chips = StartChips)
        {
            var profile = new ProfileDataResponse(new UserProfile(network, socialId, firstName, lastName, Picture(socialId, network)),
                new UserStatistic(0, 0, 0, 0), new UserBalance(chips, level, ExperiencePerLevel * (level - 1)), new ArrayList(),
                0, ++_lastUserId, ExperiencePerLevel * (level - 1), level + 1, ExperiencePerLevel * level);
            var account = new Account { Profile = profile, Gifts = Gifts.Select(g => new DailyGift(g.GitfAmount, g.SenderName, g.SenderAvatar)).ToList() };
            _accounts[socialId] = account;
            return account;
        }

        private static string Picture(string socialId, SocialNetworkType network)
        {
            return network == SocialNetworkType.FACEBOOK ? string.Format("http://graph.facebook.com/{0}/picture?type=square", socialId) : null;
        }

        private static ErrorData Ok()
        {
            return new ErrorData(ErrorCode.OK, null);
        }

        private class Player
        {
            public ServerSession Session;
            public SFSUser User;
            public Account Account;
        }

        private class Account
        {
            public ProfileDataResponse Profile;
            public string TutorialStatus;
            public DateTime NextBonus;
            public int BonusCount;
            public List<DailyGift> Gifts;
        }
    }
}
