/*
 * Integration tests that start the program in a TestHost and let its injection context fill a
 * Client holder with the game server proxy, the local player's user proxy, and the bonus service
 * and state. Each test first calls LogIn. LogIn connects to the first configured TCP endpoint,
 * logs in as a guest and stores the returned user on Me. ProfileVariable reads the user's PROFILE
 * variable through Me, so it works only after that store. Every request or server change is
 * followed by Frames, so replies and events arrive before the asserts run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.service.network.api;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection one at a time, so these tests never overlap
    /// with the other engine-bound tests.
    /// </summary>
    [Collection("Engine")]
    public class GameServerTests : IDisposable
    {
        private readonly TestHost _host;
        /// <summary>
        /// Created empty here; the constructor fills its [Inject] properties from the host's root
        /// context.
        /// </summary>
        private readonly Client _client = new Client();

        /// <summary>What LoginGameServerCommand and LobbyBonusPanelMediator are injected with.</summary>
        public class Client
        {
            [Inject] public IGameServer GameServer { get; set; }
            /// <summary>
            /// The PlayerType.Me binding gives the local player's proxy; its User stays unset until
            /// LogIn assigns it.
            /// </summary>
            [Inject(PlayerType.Me)] public ISfsUserProxy<GameUserVariable> Me { get; set; }
            [Inject] public IBonusService Bonus { get; set; }
            [Inject] public IBonusState BonusState { get; set; }
        }

        /// <summary>The program started as start/ starts it, up to the Login scene.</summary>
        public GameServerTests()
        {
            // The host must exist first, because the injector comes from its root context.
            _host = new TestHost();
            ((MVCSContext)_host.Root.context).injectionBinder.injector.Inject(_client);
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        private IGameServer Proxy { get { return _client.GameServer; } }

        /// <summary>
        /// Three frames by default is what each network step in these tests is given for its reply
        /// to arrive.
        /// </summary>
        private static void Frames(int count = 3)
        {
            TestHost.Frames(count);
        }

        private User LogIn(string socialId, SocialNetworkType network = SocialNetworkType.NONE)
        {
            var connected = false;
            User me = null;
            // Both handlers are subscribed before Connect and Login, so events raised during the
            // following Frames are caught.
            Proxy.ConnectionEstablish += () => connected = true;
            Proxy.LoginSuccess += user => me = user;
            // First throws if the config lists no TCP endpoint.
            var endPoint = RuntimeConfig.NetworkConfig.GetSfsEndPoints(NetworkConfig.ConnectionType.Tcp).First();
            Proxy.Connect(endPoint.Host, endPoint.Port);
            Frames();
            Assert.True(connected);

            Proxy.Login(socialId, new LoginCommand(socialId, "Guest", null, null, null, null, GenderType.UNKNOWN, network, new ArrayList()));
            Frames();
            // The server is expected to name the logged-in user after the social id it was given.
            Assert.Equal(socialId, me.Name);
            // Later reads of the user's variables through Me go to this user.
            _client.Me.User = me;
            return me;
        }

        private ProfileDataResponse ProfileVariable()
        {
            // The cast fails if the "data" entry holds another type.
            return (ProfileDataResponse)_client.Me.GetVariable<ISFSObject>(GameUserVariable.PROFILE).GetClass("data");
        }

        [Fact]
        public void ProfileRequestAfterLoginFillsThePROFILEVariableBeforeItsHandlerRuns()
        {
            LogIn("guest-1");
            ProfileDataResponse fromVariable = null;
            var replies = 0;
            Action<ProfileDataResponse> handler = null;
            // The handler unregisters itself on its first call, so only the first PROFILE reply
            // reaches it; it reads the variable at that moment to show the variable is already
            // filled.
            handler = response =>
            {
                replies++;
                Proxy.RemoveResponseHandler(ServiceType.PROFILE, handler);
                fromVariable = ProfileVariable();
            };
            Proxy.AddResponseHandler(ServiceType.PROFILE, handler);
            // A once handler for the first request's id that unregisters itself when called.
            var extension = Proxy.GetExtensionProxy(ServiceType.PROFILE);
            Action<ProfileDataResponse> once = null;
            once = response => extension.RemoveResponseHandler(once, "first");
            extension.AddResponseHandler(once, "first", true);

            // Tagged "first", so both the id-bound once handler and the general handler see this
            // reply.
            Proxy.SendRequest(ServiceType.PROFILE, new ProfileDataRequest(), "first");
            Frames();
            Assert.Equal(1, replies);
            Proxy.SendRequest(ServiceType.PROFILE, new ProfileDataRequest());
            Frames();

            // Still 1, because the general handler removed itself before the second request's
            // reply came.
            Assert.Equal(1, replies);
            Assert.Equal("guest-1", fromVariable.UserProfile.SocialNumberId);
            // A freshly logged-in guest is expected to start with 5000 chips at level 1.
            Assert.Equal(5000, fromVariable.UserBalance.Chips);
            Assert.Equal(1, fromVariable.UserBalance.Level);
        }

        [Fact]
        public void SecondBonusCollectReachesBonusServicesFailurePath()
        {
            LogIn("guest-1");
            ProgressDataPush push = null;
            // Captures the balance push that the server sends on PROFILE when chips change.
            Proxy.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, p => push = p);
            var results = new List<bool>();
            // Bonus state is requested first, so IsBonusAvailable is read from a server answer.
            _client.Bonus.RequestBonusState();
            Frames();
            var availableAtFirst = _client.BonusState.IsBonusAvailable;

            _client.Bonus.CollectBonus(results.Add);
            Frames();
            // A second collect right after a successful one is expected to make the callback
            // report false.
            _client.Bonus.CollectBonus(results.Add);
            Frames();

            Assert.True(availableAtFirst);
            Assert.Equal(new[] { true, false }, results);
            Assert.False(_client.BonusState.IsBonusAvailable);
            // After collecting, the wait until the next bonus is expected to fall between 3500 and
            // 3600.
            Assert.InRange(_client.BonusState.NextBonusWaitingTime, 3500, 3600);
            Assert.Equal(BalanceTransactionType.COLLECT_BONUS, push.TransactionType);
            // The PROFILE variable must already include the pushed amount, for example 5000 + 500
            // = 5500 chips for a push of 500.
            Assert.Equal(5000 + push.Amount, ProfileVariable().UserBalance.Chips);
        }

        [Fact]
        public void ServerGoingAwayRaisesConnectionLost()
        {
            LogIn("guest-1");
            var lost = false;
            Proxy.ConnectionLost += () => lost = true;

            // Stopping the test server should drop the connection, which is seen only after frames
            // run.
            _host.Server.Stop();
            Frames();

            Assert.True(lost);
            Assert.False(Proxy.IsConnected);
        }
    }
}
