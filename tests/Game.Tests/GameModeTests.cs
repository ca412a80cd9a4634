/*
 * Plays each game mode end to end inside the test host. Lobby logs in and keeps the overlay popup
 * container in _popups. Each test then registers Layouts callbacks that build a scene's views when
 * that scene loads, registers the result popups, and starts the mode with SelectGame and a
 * template fetched from the lobby service. Turns are driven by setting host.Server.NextRoll before
 * pressing Roll, tapping table dice through the table's TouchDice handler, dispatching commands on
 * the scene context's dispatcher and letting frames pass. Assertions read gameplay states, view
 * and popup texts, and the coin balance after each result. Lobby must run first, since Shown
 * searches _popups.
 */
using System;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.cheat;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.headtohead;
using com.telrania.dice.legends.view.gameplay.jackpot;
using com.telrania.dice.legends.view.gameplay.tournament;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.gameplay.common;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.gameplay.tournament;
using com.telrania.zonk.king.view.gameplay.tournament.jackpot.components;
using com.telrania.zonk.king.view.gameplay.tournament.round.components;
using com.telrania.zonk.king.view.headtohead.components;
using com.telrania.zonk.king.view.lobby.jackpot;
using com.telrania.zonk.king.view.tournament;
using com.telrania.zonk.king.view.tournament.components;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using static Game.Tests.TestHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each game mode from its scene's root view to its result, against the game server stand-in,
    /// with the scene's views built as the scene would hold them.
    /// </summary>
    [Collection("Engine")]
    public class GameModeTests
    {
        /// <summary>
        /// Set only by Lobby. Shown and the result lookups search it, so it always refers to the
        /// popups of the latest host.
        /// </summary>
        private PopupContainer _popups;

        /// <summary>Logs in with the tutorials passed (as the device stores them) and waits in the lobby.</summary>
        private TestHost Lobby()
        {
            var host = new TestHost(NewDataPath<object>(DataKey.TutorialState, "GameplayTutorial,LobbyTutorial,"));
            _popups = OverlayPopups();
            host.LogIn();
            // Loaded holds scene names in load order, so its last entry is the scene now shown.
            // Each test ends by checking that this is the lobby again.
            Assert.Equal("Lobby", host.Loaded.Last());
            return host;
        }

        private static GameTemplate Template(TestHost host, long id)
        {
            GameTemplate template = null;
            // The reply's callback sets the captured local. Frames(3) gives the reply time to
            // arrive; if it has not arrived, null is returned and SelectGame gets no template.
            host.Get<IGameServer>().SendRequest<GameTemplateRequest, GameTemplateResponse>(ServiceType.LOBBY, new GameTemplateRequest(id), r => template = r.GameTemplates);
            Frames(3);
            return template;
        }

        /// <summary>The parts every gameplay scene holds: canvas, table, popup registry, menu, controls, deck and back key.</summary>
        private static void GameplayParts(GameObject go)
        {
            // Fetched first because the parts built below are wired into its fields.
            var root = go.GetComponent<GameplayContextView>();
            go.AddComponent<Canvas>().worldCamera = Part<Camera>(go, "UiCamera");
            go.AddComponent<CanvasScaler>();
            var table = Build<TableView>(go);
            Part<Camera>(table.gameObject, "TableCamera");
            Get<GameObject>(table, "_cup").AddComponent<Animator>();
            var die = EngineHost.NewPrefab("Die");
            die.AddComponent<TableDie>();
            Set(table, "_dicePrefab", die);
            var controller = Get<Component>(table, "_diceController");
            // Six bone transforms, one for each die of the six-die rolls the tests make.
            Set(controller, "_bones", Parts(controller.gameObject, 6).Select(b => b.transform).ToArray());
            Set(controller, "_animationCount", 2);
            Set(root, "_tableView", table);
            Set(root, "_popupAssetRegistry", Registry());
            Set(root, "_dropdownMenu", Build<DropdownMenu>(go));
            var port = Build<TableViewPort>(go, before: typeof(RectTransform));
            Set(port, "_tipsManagerPrefab", EngineHost.NewPrefab("Tips"));
            Build<ControlsBar>(go);
            Build<InputListener>(go);
            Build<PlayerPanelView>(go);
            // The second panel is marked as not the player's. The head-to-head test finds the
            // player's panel with Single(p => p.PlayerIsMe), so only one panel may be left marked
            // as the player's.
            Set(Build<PlayerPanelView>(go), "_playerIsMe", false);
            var deck = Build<DeckView>(go, before: typeof(GameObjectFactory));
            var selected = EngineHost.NewPrefab("SelectedDie");
            // Six sprite slots, one per face value from 1 to 6, all left null.
            Set(Fill(selected.AddComponent<SelectedDiceView>()), "_faces", new Sprite[6]);
            Set(deck, "_dicePrefab", selected);
            Set(deck, "_hintPrefab", Fill(EngineHost.NewPrefab("Hint").AddComponent<CombinationScoreHint>()).gameObject);
            Set(deck, "_cellPrefab", EngineHost.NewPrefab("Cell").AddComponent<RectTransform>().gameObject);
            Set(deck, "_amountPrefab", EngineHost.NewPrefab("Amount").AddComponent<RectTransform>().gameObject.AddComponent<TextMeshProUGUI>().gameObject);
        }

        private static GameObject[] Parts(GameObject parent, int count)
        {
            // Each part is a child named "Part" with a RectTransform; a count of zero gives an
            // empty array.
            return Enumerable.Range(0, count).Select(i => Part<RectTransform>(parent, "Part").gameObject).ToArray();
        }

        /// <summary>
        /// Its only member is the context dispatcher's injection point, so injecting a fresh
        /// instance yields that dispatcher from outside the context.
        /// </summary>
        private class Handle
        {
            [Inject(ContextKeys.CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }
        }

        private static void Dispatch(ContextView root, Type command, object data = null)
        {
            // Injected by the scene's own context, so the dispatcher reached is that scene's.
            var handle = new Handle();
            ((MVCSContext)root.context).injectionBinder.injector.Inject(handle);
            // The command type itself is the event key. The command bound to it runs with data as
            // its event's data, with no button involved, so a disabled button does not stop it.
            handle.Dispatcher.Dispatch(command, data);
        }

        private static void Cheat(ContextView root, params int[] dice)
        {
            Dispatch(root, typeof(GetCheatDiceCommand), new GetCheatDiceCommand.Args(dice));
            // Lets the cheat roll go to the server and its result come back before the caller
            // asserts.
            Frames(3);
        }

        /// <summary>A touch on a die of the table, as the table's camera would find it.</summary>
        private static void Tap(ContextView root, int face)
        {
            var table = root.GetComponentInChildren<TableView>();
            // First throws if no active die shows that face, so tapping a face the roll lacks
            // fails the test at once.
            var die = table.GetDice().First(d => d.gameObject.activeSelf && d.Face == face);
            // Calls the table's TouchDice handler with the die, as a touch found by the table
            // camera would, without any input event.
            Get<Action<TableDie>>(table, "TouchDice")(die);
        }

        private static void Until(Func<bool> done, int frames = 3000)
        {
            // Polls once per frame, at most frames times (3000 by default). done is checked once
            // more after the loop, so a timeout fails the assertion instead of returning quietly.
            for (var i = 0; i < frames && !done(); i++)
                Frames(1);
            Assert.True(done());
        }

        private static bool InState(ContextView root, GameplayState state)
        {
            return Get<IGameplayStateMachine>(root).IsInState(state);
        }

        private T Shown<T>(Widget widget) where T : Component
        {
            // Popups are matched by a name prefix, the Widget value's name. FirstOrDefault gives
            // null when the popup is not shown, which the Until polls and the Null assertions rely
            // on.
            return _popups.GetComponentsInChildren<T>().FirstOrDefault(p => p.name.StartsWith(widget.ToString()));
        }

        [Fact]
        public void HeadToHeadPlaysTurnsAgainstTheStandInToItsResult()
        {
            using (var host = Lobby())
            {
                // Layouts are keyed by scene name, and the callback builds that scene's parts when
                // it loads. It therefore has to be set before SelectGame.
                host.Layouts["HeadToHeadGameplay"] = scene =>
                {
                    GameplayParts(scene);
                    Build<H2HEntrance>(scene);
                };
                // The result dialogs and the generic Dialog are registered before the game starts,
                // so they can open during it.
                Popup<GameplayResultDialog>(Widget.WinHeadToHeadPopup);
                Popup<GameplayResultDialog>(Widget.LoseHeadToHeadPopup);
                Popup<Dialog>(Widget.Dialog);
                var user = host.Get<IUserModel>();
                // This is the baseline coin balance. Each result adds its change to balance, so
                // every later check starts from the total left by the previous game.
                var balance = user.CoinsBalance;
                H2HScreenView root = null;
                ControlsBar controls = null;
                // Called once per game. Each replay loads a new scene, so root and controls are
                // read again here every time.
                Action start = () =>
                {
                    Frames(30);
                    root = SceneRoot<H2HScreenView>();
                    controls = root.GetComponentInChildren<ControlsBar>();
                    Assert.True(InState(root, GameplayState.Entrance));
                    Assert.Equal("Ben", Get<TextMeshProUGUI>(root.GetComponentInChildren<H2HEntrance>(), "_opponentName").text);
                    // Firing AnimationComplete on the root ends the Entrance state; after 5 frames
                    // the turn has begun.
                    root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                    Frames(5);
                    Assert.True(InState(root, GameplayState.Turn));
                };
                Action<int[]> roll = dice =>
                {
                    // NextRoll is set before the click, so host.Server answers this roll with
                    // these faces in this order.
                    host.Server.NextRoll = dice;
                    controls.ButtonRoll.onClick.Invoke();
                    Frames(5);
                };
                // Our turn is over: we observe the stand-in's turn to the result, and play again.
                Action result = () =>
                {
                    // The opponent's turn runs in Observe first, then the result dialog opens.
                    Until(() => InState(root, GameplayState.Observe));
                    Until(() => _popups.GetComponentInChildren<GameplayResultDialog>() != null);
                    // The winner comes from the room variable WINNER_PLAYER and is compared with
                    // our user id. The test therefore checks whichever outcome the opponent's play
                    // produced.
                    var won = Get<ISfsRoomProxy<GameRoomVariable>>(root).GetVariable<int>(GameRoomVariable.WINNER_PLAYER) == user.User.Id;
                    Assert.NotNull(Shown<GameplayResultDialog>(won ? Widget.WinHeadToHeadPopup : Widget.LoseHeadToHeadPopup));
                    // A win adds 90 and a loss takes 100: from 1000 coins, a win expects 1090 and
                    // a loss 900. The assignment carries that total into the next game.
                    Assert.Equal(balance += won ? 90 : -100, user.CoinsBalance);
                    // Replay leads to a new game scene, which the next start call waits for and
                    // reads.
                    Press(_popups.GetComponentInChildren<GameplayResultDialog>(), "_replayButton");
                };

                // Matchmaking seats the stand-in; the entrance shows it, then the first turn is ours.
                host.Get<ILobbyService>().SelectGame(Template(host, 1));
                start();
                // This model belongs to the first game's scene. The third game fetches it again
                // because the replay loads a new scene with its own model.
                var model = Get<IGameplayModel>(root);
                // The table camera is centred on its viewport, whose pivot is its centre.
                Assert.Equal(root.GetComponentInChildren<TableViewPort>().transform.position, root.GetComponentInChildren<TableView>().transform.position);

                // Roll, select and deselect, then a farkle rolling the rest with the cheat command.
                roll(new[] { 1, 5, 5, 2, 3, 4 });
                // Each tap sets a die aside: tapping 1, then 5, then 5 selects 1, 5 and 5.
                Tap(root, 1);
                Tap(root, 5);
                Tap(root, 5);
                // The button on the last selected 5 deselects it, leaving 1 and 5 as the next
                // assertion expects.
                root.GetComponentsInChildren<SelectedDiceView>().Last(d => d.Face == 5).GetComponentInChildren<Button>().onClick.Invoke();
                Assert.Equal(new[] { 1, 5 }, model.SelectedDice);
                Assert.True(controls.ButtonRoll.interactable);
                Assert.False(controls.ButtonSave.interactable);
                // Four faces, one per die not set aside (six less the 1 and the 5). The test
                // expects 2, 3, 4 and 6 to score nothing, so the turn ends in Farkle.
                Cheat(root, 2, 3, 4, 6);
                Assert.True(InState(root, GameplayState.Farkle));
                result();

                // Letting the time limit pass loses the turn.
                start();
                roll(new[] { 1, 1, 1, 2, 3, 4 });
                Tap(root, 1);
                Tap(root, 1);
                Tap(root, 1);
                // With three 1s set aside, Save becomes usable, unlike with 1 and 5 above.
                Assert.True(controls.ButtonSave.interactable);
                // After 880 frames the turn is still on. 20 more (900 in all) end it, and the
                // state moves to Synchronization without Save being pressed.
                Frames(880);
                Assert.True(InState(root, GameplayState.Turn));
                Frames(20);
                Assert.True(InState(root, GameplayState.Synchronization));
                result();

                // We bank our dice, then leave with the back key while the stand-in plays.
                start();
                model = Get<IGameplayModel>(root);
                roll(new[] { 1, 1, 1, 2, 3, 4 });
                Tap(root, 1);
                Tap(root, 1);
                Tap(root, 1);
                // Banking three 1s gives a total of 1000, which the player's panel shows as
                // "1,000".
                controls.ButtonSave.onClick.Invoke();
                Frames(5);
                Assert.True(InState(root, GameplayState.Observe));
                Assert.Equal(1000, model.GetPlayerModel(user.User).TotalScore);
                Assert.Equal("1,000", Get<TextMeshProUGUI>(root.GetComponentsInChildren<PlayerPanelView>().Single(p => p.PlayerIsMe), "_score").text);
                Assert.Empty(model.SelectedDice);
                // Escape opens the leave dialog. Confirming it returns to the lobby while the
                // opponent is still playing.
                EngineHost.PressKey(KeyCode.Escape);
                Frames(10);
                Press(Shown<Dialog>(Widget.Dialog), "_confirm");
                Frames(30);
                Assert.Equal("Lobby", host.Loaded.Last());
            }
        }

        [Fact]
        public void JackpotGamesRunToTheirResults()
        {
            using (var host = Lobby())
            {
                host.Layouts["JackpotGameplay"] = scene =>
                {
                    GameplayParts(scene);
                    Build<JackpotEntrance>(scene);
                    Build<JackpotHeaderView>(scene);
                    Build<JackpotLastWinner>(scene);
                    // Three live-feed rows are built so the test can see how many of them the room
                    // fills.
                    var feed = Build<JackpotLiveFeed>(scene);
                    Build<JackpotLiveFeedPlayer>(feed.gameObject);
                    Build<JackpotLiveFeedPlayer>(feed.gameObject);
                    Build<JackpotLiveFeedPlayer>(feed.gameObject);
                };
                Set(Popup<GameplayResultDialog>(Widget.WinJackpotPopup), "_looser", null);
                Set(Popup<GameplayResultDialog>(Widget.LoseJackpotPopup), "_winner", null);
                var user = host.Get<IUserModel>();
                host.Get<ILobbyService>().SelectGame(Template(host, 2));
                // Gives the search time to join the jackpot's room and the scene time to load.
                Frames(30);

                // The search joins the jackpot's room: its pot, live feed and last winner show.
                var root = SceneRoot<JackpotScreenView>();
                var model = Get<IJackpotGameplayModel>(root);
                Assert.Equal("Carl", Get<TextMeshProUGUI>(root.GetComponentInChildren<JackpotLastWinner>(), "_name").text);
                var feed = root.GetComponentsInChildren<JackpotLiveFeedPlayer>(true);
                // Only two of the three rows are active, one per player in the room's feed; the
                // third stays hidden.
                Assert.Equal(new[] { true, true, false }, feed.Select(p => p.gameObject.activeSelf));
                // Scores use thousands separators, so 2100 shows as "2,100".
                Assert.Equal("2,100", Get<TextMeshProUGUI>(feed[0], "_score").text);
                root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                Frames(5);
                Assert.Equal(1200, model.CurrentJackpot);
                Assert.True(InState(root, GameplayState.Turn));

                // The server refuses a roll that sets aside a die scoring nothing: the turn goes on.
                var controls = root.GetComponentInChildren<ControlsBar>();
                // The 1 and the 5 can score; the two 2s are the dice the test sets aside wrongly.
                host.Server.NextRoll = new[] { 1, 5, 2, 2, 3, 4 };
                controls.ButtonRoll.onClick.Invoke();
                Frames(5);
                Tap(root, 1);
                Tap(root, 2);
                // With a 2 among the selected dice the button is off, so the roll is sent below by
                // dispatching RollDiceCommand directly.
                Assert.False(controls.ButtonRoll.interactable);
                Dispatch(root, typeof(RollDiceCommand));
                Frames(5);
                Assert.True(InState(root, GameplayState.Turn));
                // The refused roll leaves RoundDice as the earlier roll, face for face.
                Assert.Equal(new[] { 1, 5, 2, 2, 3, 4 }, Get<IGameplayModel>(root).RoundDice);
                // Single requires exactly one selected die showing 2. Its button deselects it,
                // leaving only the 1 set aside.
                root.GetComponentsInChildren<SelectedDiceView>().Single(d => d.Face == 2).GetComponentInChildren<Button>().onClick.Invoke();

                // A farkle on the one turn: the game ends after the farkle has been shown.
                Cheat(root, 2, 3, 4, 6, 6);
                // Five faces, one per die not set aside. The test expects none of them to score.
                Assert.True(InState(root, GameplayState.Farkle));
                Frames(60);
                Assert.True(InState(root, GameplayState.Farkle));
                Frames(30);
                // The farkle is still shown after 60 frames and has given way to Finish by 90.
                Assert.True(InState(root, GameplayState.Finish));
                Assert.NotNull(Shown<GameplayResultDialog>(Widget.LoseJackpotPopup));
                Assert.Equal(4800, user.CoinsBalance);

                // Again: six 1s collected win the jackpot's pot.
                Press(_popups.GetComponentInChildren<GameplayResultDialog>(), "_replayButton");
                Frames(30);
                // No opponent joined the first game: its scene's panels left no handler on its model.
                Assert.Null(Get<Action<IPlayerModel>>(model, "PlayerJoinRoom"));
                // root now refers to the second game's scene.
                root = SceneRoot<JackpotScreenView>();
                root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                Frames(5);
                // The pot grew from 1200 to 1400 between the two games.
                Assert.Equal(1400, Get<IJackpotGameplayModel>(root).CurrentJackpot);
                host.Server.NextRoll = new[] { 1, 1, 1, 1, 1, 1 };
                controls = root.GetComponentInChildren<ControlsBar>();
                controls.ButtonRoll.onClick.Invoke();
                Frames(5);
                // Tap takes the first active die showing 1 each time. As the head-to-head test
                // shows, repeated taps on one face select different dice, so a selected die no
                // longer counts as active and six taps set aside all six.
                for (var i = 0; i < 6; i++)
                    Tap(root, 1);
                controls.ButtonSave.onClick.Invoke();
                Frames(10);
                Assert.True(InState(root, GameplayState.Finish));
                var result = Shown<GameplayResultDialog>(Widget.WinJackpotPopup);
                Assert.Equal("1,400", Get<TextMeshProUGUI>(result, "_winAmount").text);
                // 4600 is 200 below the 4800 left after the lost game, the same 200 by which the
                // pot grew. Winning adds the whole 1400 pot, giving 6000.
                Assert.Equal(4600 + 1400, user.CoinsBalance);
                Press(result, "_closeButton");
                Frames(30);
                Assert.Equal("Lobby", host.Loaded.Last());
            }
        }
    
        [Fact]
        public void TournamentRoundRunsFromTheTournamentLobbyToItsResult()
        {
            using (var host = Lobby())
            {
                host.Layouts["TournamentLobby"] = scene =>
                {
                    var view = scene.GetComponent<TournamentLobby>();
                    Set(view, "_popupAssetRegistry", Registry());
                    Set(view, "_dropdownMenu", Build<DropdownMenu>(scene));
                    var fame = Build<HallOfFame>(scene);
                    Set(fame, "_playerPrefab", Fill(EngineHost.NewPrefab("FamePlayer").AddComponent<HallOfFamePlayer>()).gameObject);
                    // Two round components sit in the round container, matching the two rounds the
                    // description names.
                    var rounds = Get<RectTransform>(Build<RoundSelectionBar>(scene), "_roundContainer").gameObject;
                    Build<RoundComponent>(rounds);
                    Build<RoundComponent>(rounds);
                };
                host.Layouts["TournamentGameplay"] = scene =>
                {
                    GameplayParts(scene);
                    Build<Header>(scene);
                    var bar = Build<TournamentBar>(scene);
                    var info = EngineHost.NewPrefab("Rating").AddComponent<RectTransform>().gameObject.AddComponent<TournamentPlayerInfo>();
                    Set(Fill(info), "_arrowsTop3", Parts(info.gameObject, 3));
                    Set(info, "_arrowsRegular", Parts(info.gameObject, 2));
                    Set(bar, "_playerContainerPrefab", info.gameObject);
                    Set(bar, "_animationCurve", new AnimationCurve());
                };
                Popup<FinishTournamentRoundDialog>(Widget.EndTournamentRoundPopup);
                Popup<FinishTournamentGameDialog>(Widget.FinishTournamentIngamePopup);
                Popup<Dialog>(Widget.Dialog);
                var user = host.Get<IUserModel>();
                host.Get<ILobbyService>().SelectGame(Template(host, 3));
                Frames(30);

                // The tournament lobby shows the two rounds and the hall of fame; we search round 1.
                var lobby = SceneRoot<TournamentLobby>();
                var rounds = lobby.GetComponentInChildren<RoundSelectionBar>();
                Assert.Equal("Overcome 12 players in 2 rounds", Get<TextMeshProUGUI>(rounds, "_labelDescriptionTotalRounds").text);
                Assert.Equal(3, lobby.GetComponentsInChildren<HallOfFamePlayer>().Length);
                // Play starts the search for round 1.
                Press(rounds, "_playButton");

                // Waiting for the others, the countdown, then the game with its rating bar.
                Until(() => Shown<Transform>(Widget.WaitingOpponent) != null);
                // Taken once the waiting popup shows, by which time the gameplay scene has loaded.
                var root = SceneRoot<TournamentScreenView>();
                Until(() => Shown<Transform>(Widget.CountdownTimer) != null);
                // The countdown has replaced the waiting popup.
                Assert.Null(Shown<Transform>(Widget.WaitingOpponent));
                Until(() => InState(root, GameplayState.Turn));
                // Four rating rows: ours and three others.
                Assert.Equal(4, root.GetComponentsInChildren<TournamentPlayerInfo>().Length);
                // Each row's score text must equal its own player's score in N0 format, so 3000
                // must read "3,000". If rows were reordered without their texts, a row would show
                // another player's score.
                Func<bool> rowsShowTheirPlayers = () => root.GetComponentsInChildren<TournamentPlayerInfo>()
                    .All(p => Get<TextMeshProUGUI>(p, "_score").text == p.Player.Score.ToString("N0"));

                // Three turns, each banking three 1s; then we watch the others finish, and as scores
                // reorder the bar each row shows the score of the player it holds.
                var controls = root.GetComponentInChildren<ControlsBar>();
                // Each of three turns banks three 1s for 1000, giving the 3000 the round dialog
                // shows.
                for (var turn = 0; turn < 3; turn++)
                {
                    Assert.True(controls.ButtonRoll.interactable);
                    host.Server.NextRoll = new[] { 1, 1, 1, 2, 3, 4 };
                    controls.ButtonRoll.onClick.Invoke();
                    Frames(5);
                    Tap(root, 1);
                    Tap(root, 1);
                    Tap(root, 1);
                    controls.ButtonSave.onClick.Invoke();
                    Frames(5);
                    // Checked after every turn, since each bank changes our score and may reorder
                    // the bar.
                    Assert.True(rowsShowTheirPlayers());
                }
                // After the third turn we only observe.
                Assert.True(InState(root, GameplayState.Observe));
                Assert.Equal("3,000", Get<TextMeshProUGUI>(Shown<FinishTournamentRoundDialog>(Widget.EndTournamentRoundPopup), "_score").text);
                Assert.Contains(root.GetComponentsInChildren<TournamentPlayerInfo>(), p => Get<TextMeshProUGUI>(p, "_score").text == "3,000");
                Until(() =>
                {
                    // The assertion inside the poll checks the rows on every frame while the
                    // others finish, not only at the end.
                    Assert.True(rowsShowTheirPlayers());
                    return Shown<FinishTournamentGameDialog>(Widget.FinishTournamentIngamePopup) != null;
                });
                // PLACE counts from zero, so 0 gives place 1 and a place text starting "1'".
                var place = (int)user.User.GetVariable("PLACE").Value + 1;
                var result = Shown<FinishTournamentGameDialog>(Widget.FinishTournamentIngamePopup);
                Assert.StartsWith(place + "'", Get<TextMeshProUGUI>(result, "_placeText").text);
                var bar = root.GetComponentsInChildren<TournamentPlayerInfo>();
                Assert.Equal(place.ToString(), Get<TextMeshProUGUI>(bar.Single(p => p.Player.User.IsItMe), "_position").text);
                // The row with the highest score shows position 1.
                Assert.Equal("1", Get<TextMeshProUGUI>(bar.OrderByDescending(p => p.Player.Score).First(), "_position").text);

                // To the lobby: the leave dialog first.
                Press(result, "_closeButton");
                // Closing the result opens the leave dialog, which is confirmed here.
                Press(Shown<Dialog>(Widget.Dialog), "_confirm");
                Frames(30);
                Assert.Equal("Lobby", host.Loaded.Last());
                // First place ends with 6000 coins; any other place with 4500.
                Assert.Equal(place == 1 ? 6000 : 4500, user.CoinsBalance);
            }
        }
    }
}
