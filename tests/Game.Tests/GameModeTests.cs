using System;
using System.Linq;
using System.Reflection;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.cheat;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.headtohead;
using com.telrania.dice.legends.view.gameplay.jackpot;
using com.telrania.dice.legends.view.gameplay.tournament;
using com.telrania.dice.legends.view.overlay;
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
        private PopupContainer _popups;

        /// <summary>Logs in with the tutorials passed (as the device stores them) and waits in the lobby.</summary>
        private TestHost Lobby()
        {
            var data = TestHost.NewDataPath();
            EngineHost.Reset();
            EngineHost.PersistentDataPath = data;
            new PersistentStorageProxy().SaveData<object>(DataKey.TutorialState, "GameplayTutorial,LobbyTutorial,");
            var host = new TestHost(data);
            var overlay = UnityEngine.Object.FindObjectOfType<OverlayContextView>().gameObject;
            _popups = Build<PopupContainer>(overlay);
            _popups.gameObject.SetActive(true);
            host.LogIn();
            Assert.Equal("Lobby", host.Loaded.Last());
            return host;
        }

        private static GameTemplate Template(TestHost host, long id)
        {
            GameTemplate template = null;
            host.Get<IGameServer>().SendRequest<GameTemplateRequest, GameTemplateResponse>(ServiceType.LOBBY, new GameTemplateRequest(id), r => template = r.GameTemplates);
            TestHost.Frames(3);
            return template;
        }

        /// <summary>Has the host build the scene with the given root view and parts.</summary>
        private static void OnScene<T>(string scene, Action<T> parts) where T : ContextView
        {
            var load = EngineHost.SceneLoader;
            EngineHost.SceneLoader = name =>
            {
                if (name != scene)
                    return load(name);
                var root = new GameObject(name);
                root.SetActive(false);
                var view = root.AddComponent<T>();
                parts(view);
                root.SetActive(true);
                return new[] { root };
            };
        }

        /// <summary>The parts every gameplay scene holds: canvas, table, popup registry, menu, controls, deck and back key.</summary>
        private static void GameplayParts(GameplayContextView root)
        {
            var go = root.gameObject;
            go.AddComponent<Canvas>().worldCamera = TestHost.Part<Camera>(go, "UiCamera");
            go.AddComponent<CanvasScaler>();
            var table = Build<TableView>(go);
            TestHost.Part<Camera>(table.gameObject, "TableCamera");
            Field<GameObject>(table, "_cup").AddComponent<Animator>();
            var die = EngineHost.NewPrefab("Die");
            die.AddComponent<TableDie>();
            TestHost.Set(table, "_dicePrefab", die);
            var controller = Field<Component>(table, "_diceController");
            TestHost.Set(controller, "_bones", Parts(controller.gameObject, 6).Select(b => b.transform).ToArray());
            TestHost.Set(controller, "_animationCount", 2);
            TestHost.Set(root, "_tableView", table);
            TestHost.Set(root, "_popupAssetRegistry", Registry());
            TestHost.Set(root, "_dropdownMenu", Build<DropdownMenu>(go));
            var port = Build<TableViewPort>(go, typeof(RectTransform));
            TestHost.Set(port, "_tipsManagerPrefab", EngineHost.NewPrefab("Tips"));
            Build<ControlsBar>(go);
            Build<InputListener>(go);
            Build<PlayerPanelView>(go);
            TestHost.Set(Build<PlayerPanelView>(go), "_playerIsMe", false);
            var deck = Build<DeckView>(go, typeof(GameObjectFactory));
            var selected = EngineHost.NewPrefab("SelectedDie");
            TestHost.Set(Fill(selected.AddComponent<SelectedDiceView>()), "_faces", new Sprite[6]);
            TestHost.Set(deck, "_dicePrefab", selected);
            TestHost.Set(deck, "_hintPrefab", Fill(EngineHost.NewPrefab("Hint").AddComponent<CombinationScoreHint>()).gameObject);
            TestHost.Set(deck, "_cellPrefab", EngineHost.NewPrefab("Cell").AddComponent<RectTransform>().gameObject);
            TestHost.Set(deck, "_amountPrefab", EngineHost.NewPrefab("Amount").AddComponent<RectTransform>().gameObject.AddComponent<TextMeshProUGUI>().gameObject);
        }

        /// <summary>The scene's popup registry: every widget from the "popups" bundle.</summary>
        private static AssetRegistry Registry()
        {
            var registry = new AssetRegistry();
            TestHost.Set(registry, "_assets", Enum.GetNames(typeof(Widget)).Select(w => new AssetRegistry.Entry { Name = w, Path = w + ".prefab", Bundle = "popups" }).ToArray());
            return registry;
        }

        /// <summary>
        /// A part holding T under the parent (it wakes with the parent), with the serialized parts
        /// T holds made as its children.
        /// </summary>
        private static T Build<T>(GameObject parent, params Type[] before) where T : Component
        {
            var go = new GameObject(typeof(T).Name, before);
            go.SetActive(false);
            go.transform.SetParent(parent.transform, false);
            var component = Fill(go.AddComponent<T>());
            go.SetActive(true);
            return component;
        }

        private static GameObject[] Parts(GameObject parent, int count)
        {
            return Enumerable.Range(0, count).Select(i => TestHost.Part<RectTransform>(parent, "Part").gameObject).ToArray();
        }

        /// <summary>
        /// Gives the serialized fields left empty what a scene would: a child part for a component
        /// or object (filled in turn), the field's name for a string, no elements for an array.
        /// </summary>
        private static T Fill<T>(T component, int depth = 2) where T : Component
        {
            for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(f => f.IsDefined(typeof(SerializeField)) && f.GetValue(component) == null))
                {
                    var fieldType = field.FieldType;
                    if (fieldType == typeof(string))
                        field.SetValue(component, field.Name);
                    if (fieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(fieldType.GetElementType()))
                        field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                    if (fieldType != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(fieldType) || fieldType.IsAbstract))
                        continue;
                    var child = new GameObject(field.Name, typeof(RectTransform));
                    child.transform.SetParent(component.transform, false);
                    object part = fieldType == typeof(GameObject) ? child
                        : typeof(Transform).IsAssignableFrom(fieldType) ? child.transform
                        : child.AddComponent(fieldType);
                    if (part is MonoBehaviour behaviour && depth > 0)
                        Fill(behaviour, depth - 1);
                    field.SetValue(component, part);
                }
            }
            return component;
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static T Get<T>(ContextView root)
        {
            return ((MVCSContext)root.context).injectionBinder.GetInstance<T>();
        }

        private class Handle
        {
            [Inject(ContextKeys.CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }
        }

        private static void Dispatch(ContextView root, Type command, object data = null)
        {
            var handle = new Handle();
            ((MVCSContext)root.context).injectionBinder.injector.Inject(handle);
            handle.Dispatcher.Dispatch(command, data);
        }

        private static void Cheat(ContextView root, params int[] dice)
        {
            Dispatch(root, typeof(GetCheatDiceCommand), new GetCheatDiceCommand.Args(dice));
            TestHost.Frames(3);
        }

        /// <summary>A touch on a die of the table, as the table's camera would find it.</summary>
        private static void Tap(ContextView root, int face)
        {
            var table = root.GetComponentInChildren<TableView>();
            var die = table.GetDice().First(d => d.gameObject.activeSelf && d.Face == face);
            ((Action<TableDie>)typeof(TableView).GetField("TouchDice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(table))(die);
        }

        private static void Until(Func<bool> done, int frames = 3000)
        {
            for (var i = 0; i < frames && !done(); i++)
                TestHost.Frames(1);
            Assert.True(done());
        }

        private static bool InState(ContextView root, GameplayState state)
        {
            return Get<IGameplayStateMachine>(root).IsInState(state);
        }

        /// <summary>A popup prefab of the bundle the registries name, made of T with its parts.</summary>
        private static T Popup<T>(Widget widget) where T : Component
        {
            var prefab = EngineHost.NewPrefab(widget.ToString());
            var popup = Fill(prefab.AddComponent<T>());
            EngineHost.RegisterAsset("popups", widget + ".prefab", prefab);
            return popup;
        }

        private T Shown<T>(Widget widget) where T : Component
        {
            return _popups.GetComponentsInChildren<T>().FirstOrDefault(p => p.name.StartsWith(widget.ToString()));
        }

        private static void Press(Component popup, string button)
        {
            Field<Button>(popup, button).onClick.Invoke();
            TestHost.Frames(10);
        }

        [Fact]
        public void HeadToHeadPlaysTurnsAgainstTheStandInToItsResult()
        {
            using (var host = Lobby())
            {
                OnScene<H2HScreenView>("HeadToHeadGameplay", view =>
                {
                    GameplayParts(view);
                    Build<H2HEntrance>(view.gameObject);
                });
                Popup<GameplayResultDialog>(Widget.WinHeadToHeadPopup);
                Popup<GameplayResultDialog>(Widget.LoseHeadToHeadPopup);
                Popup<Dialog>(Widget.Dialog);
                var user = host.Get<IUserModel>();
                var balance = user.CoinsBalance;
                H2HScreenView root = null;
                ControlsBar controls = null;
                Action start = () =>
                {
                    TestHost.Frames(30);
                    root = TestHost.SceneRoot<H2HScreenView>();
                    controls = root.GetComponentInChildren<ControlsBar>();
                    Assert.True(InState(root, GameplayState.Entrance));
                    Assert.Equal("Ben", Field<TextMeshProUGUI>(root.GetComponentInChildren<H2HEntrance>(), "_opponentName").text);
                    root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                    TestHost.Frames(5);
                    Assert.True(InState(root, GameplayState.Turn));
                };
                Action<int[]> roll = dice =>
                {
                    host.Server.NextRoll = dice;
                    controls.ButtonRoll.onClick.Invoke();
                    TestHost.Frames(5);
                };
                // Our turn is over: we observe the stand-in's turn to the result, and play again.
                Action result = () =>
                {
                    Until(() => InState(root, GameplayState.Observe));
                    Until(() => _popups.GetComponentInChildren<GameplayResultDialog>() != null);
                    var won = Get<ISfsRoomProxy<GameRoomVariable>>(root).GetVariable<int>(GameRoomVariable.WINNER_PLAYER) == user.User.Id;
                    Assert.NotNull(Shown<GameplayResultDialog>(won ? Widget.WinHeadToHeadPopup : Widget.LoseHeadToHeadPopup));
                    Assert.Equal(balance += won ? 90 : -100, user.CoinsBalance);
                    Press(_popups.GetComponentInChildren<GameplayResultDialog>(), "_replayButton");
                };

                // Matchmaking seats the stand-in; the entrance shows it, then the first turn is ours.
                host.Get<ILobbyService>().SelectGame(Template(host, 1));
                start();
                var model = Get<IGameplayModel>(root);

                // Roll, select and deselect, then a farkle rolling the rest with the cheat command.
                roll(new[] { 1, 5, 5, 2, 3, 4 });
                Tap(root, 1);
                Tap(root, 5);
                Tap(root, 5);
                root.GetComponentsInChildren<SelectedDiceView>().Last(d => d.Face == 5).GetComponentInChildren<Button>().onClick.Invoke();
                Assert.Equal(new[] { 1, 5 }, model.SelectedDice);
                Assert.True(controls.ButtonRoll.interactable);
                Assert.False(controls.ButtonSave.interactable);
                Cheat(root, 2, 3, 4, 6);
                Assert.True(InState(root, GameplayState.Farkle));
                result();

                // Letting the time limit pass loses the turn.
                start();
                roll(new[] { 1, 1, 1, 2, 3, 4 });
                Tap(root, 1);
                Tap(root, 1);
                Tap(root, 1);
                Assert.True(controls.ButtonSave.interactable);
                TestHost.Frames(880);
                Assert.True(InState(root, GameplayState.Turn));
                TestHost.Frames(20);
                Assert.True(InState(root, GameplayState.Synchronization));
                result();

                // We bank our dice, then leave with the back key while the stand-in plays.
                start();
                model = Get<IGameplayModel>(root);
                roll(new[] { 1, 1, 1, 2, 3, 4 });
                Tap(root, 1);
                Tap(root, 1);
                Tap(root, 1);
                controls.ButtonSave.onClick.Invoke();
                TestHost.Frames(5);
                Assert.True(InState(root, GameplayState.Observe));
                Assert.Equal(1000, model.GetPlayerModel(user.User).TotalScore);
                Assert.Equal("1,000", Field<TextMeshProUGUI>(root.GetComponentsInChildren<PlayerPanelView>().Single(p => p.PlayerIsMe), "_score").text);
                Assert.Empty(model.SelectedDice);
                EngineHost.PressKey(KeyCode.Escape);
                TestHost.Frames(10);
                Press(Shown<Dialog>(Widget.Dialog), "_confirm");
                TestHost.Frames(30);
                Assert.Equal("Lobby", host.Loaded.Last());
            }
        }

        [Fact]
        public void JackpotGamesRunToTheirResults()
        {
            using (var host = Lobby())
            {
                OnScene<JackpotScreenView>("JackpotGameplay", view =>
                {
                    GameplayParts(view);
                    Build<JackpotEntrance>(view.gameObject);
                    Build<JackpotHeaderView>(view.gameObject);
                    Build<JackpotLastWinner>(view.gameObject);
                    var feed = Build<JackpotLiveFeed>(view.gameObject);
                    Build<JackpotLiveFeedPlayer>(feed.gameObject);
                    Build<JackpotLiveFeedPlayer>(feed.gameObject);
                    Build<JackpotLiveFeedPlayer>(feed.gameObject);
                });
                TestHost.Set(Popup<GameplayResultDialog>(Widget.WinJackpotPopup), "_looser", null);
                TestHost.Set(Popup<GameplayResultDialog>(Widget.LoseJackpotPopup), "_winner", null);
                var user = host.Get<IUserModel>();
                host.Get<ILobbyService>().SelectGame(Template(host, 2));
                TestHost.Frames(30);

                // The search joins the jackpot's room: its pot, live feed and last winner show.
                var root = TestHost.SceneRoot<JackpotScreenView>();
                var model = Get<IJackpotGameplayModel>(root);
                Assert.Equal("Carl", Field<TextMeshProUGUI>(root.GetComponentInChildren<JackpotLastWinner>(), "_name").text);
                var feed = root.GetComponentsInChildren<JackpotLiveFeedPlayer>(true);
                Assert.Equal(new[] { true, true, false }, feed.Select(p => p.gameObject.activeSelf));
                Assert.Equal("2,100", Field<TextMeshProUGUI>(feed[0], "_score").text);
                root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                TestHost.Frames(5);
                Assert.Equal(1200, model.CurrentJackpot);
                Assert.True(InState(root, GameplayState.Turn));

                // The server refuses a roll that sets aside a die scoring nothing: the turn goes on.
                var controls = root.GetComponentInChildren<ControlsBar>();
                host.Server.NextRoll = new[] { 1, 5, 2, 2, 3, 4 };
                controls.ButtonRoll.onClick.Invoke();
                TestHost.Frames(5);
                Tap(root, 1);
                Tap(root, 2);
                Assert.False(controls.ButtonRoll.interactable);
                Dispatch(root, typeof(RollDiceCommand));
                TestHost.Frames(5);
                Assert.True(InState(root, GameplayState.Turn));
                Assert.Equal(new[] { 1, 5, 2, 2, 3, 4 }, Get<IGameplayModel>(root).RoundDice);
                root.GetComponentsInChildren<SelectedDiceView>().Single(d => d.Face == 2).GetComponentInChildren<Button>().onClick.Invoke();

                // A farkle on the one turn: the game ends after the farkle has been shown.
                Cheat(root, 2, 3, 4, 6, 6);
                Assert.True(InState(root, GameplayState.Farkle));
                TestHost.Frames(60);
                Assert.True(InState(root, GameplayState.Farkle));
                TestHost.Frames(30);
                Assert.True(InState(root, GameplayState.Finish));
                Assert.NotNull(Shown<GameplayResultDialog>(Widget.LoseJackpotPopup));
                Assert.Equal(4800, user.CoinsBalance);

                // Again: six 1s collected win the jackpot's pot.
                Press(_popups.GetComponentInChildren<GameplayResultDialog>(), "_replayButton");
                TestHost.Frames(30);
                root = TestHost.SceneRoot<JackpotScreenView>();
                root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                TestHost.Frames(5);
                Assert.Equal(1400, Get<IJackpotGameplayModel>(root).CurrentJackpot);
                host.Server.NextRoll = new[] { 1, 1, 1, 1, 1, 1 };
                controls = root.GetComponentInChildren<ControlsBar>();
                controls.ButtonRoll.onClick.Invoke();
                TestHost.Frames(5);
                for (var i = 0; i < 6; i++)
                    Tap(root, 1);
                controls.ButtonSave.onClick.Invoke();
                TestHost.Frames(10);
                Assert.True(InState(root, GameplayState.Finish));
                var result = Shown<GameplayResultDialog>(Widget.WinJackpotPopup);
                Assert.Equal("1,400", Field<TextMeshProUGUI>(result, "_winAmount").text);
                Assert.Equal(4600 + 1400, user.CoinsBalance);
                Press(result, "_closeButton");
                TestHost.Frames(30);
                Assert.Equal("Lobby", host.Loaded.Last());
            }
        }
    
        [Fact]
        public void TournamentRoundRunsFromTheTournamentLobbyToItsResult()
        {
            using (var host = Lobby())
            {
                OnScene<TournamentLobby>("TournamentLobby", view =>
                {
                    TestHost.Set(view, "_popupAssetRegistry", Registry());
                    TestHost.Set(view, "_dropdownMenu", Build<DropdownMenu>(view.gameObject));
                    var fame = Build<HallOfFame>(view.gameObject);
                    TestHost.Set(fame, "_playerPrefab", Fill(EngineHost.NewPrefab("FamePlayer").AddComponent<HallOfFamePlayer>()).gameObject);
                    var rounds = Field<RectTransform>(Build<RoundSelectionBar>(view.gameObject), "_roundContainer").gameObject;
                    Build<RoundComponent>(rounds);
                    Build<RoundComponent>(rounds);
                });
                OnScene<TournamentScreenView>("TournamentGameplay", view =>
                {
                    GameplayParts(view);
                    Build<Header>(view.gameObject);
                    var bar = Build<TournamentBar>(view.gameObject);
                    var info = EngineHost.NewPrefab("Rating").AddComponent<RectTransform>().gameObject.AddComponent<TournamentPlayerInfo>();
                    TestHost.Set(Fill(info), "_arrowsTop3", Parts(info.gameObject, 3));
                    TestHost.Set(info, "_arrowsRegular", Parts(info.gameObject, 2));
                    TestHost.Set(bar, "_playerContainerPrefab", info.gameObject);
                    TestHost.Set(bar, "_animationCurve", new AnimationCurve());
                });
                Popup<FinishTournamentRoundDialog>(Widget.EndTournamentRoundPopup);
                Popup<FinishTournamentGameDialog>(Widget.FinishTournamentIngamePopup);
                Popup<Dialog>(Widget.Dialog);
                var user = host.Get<IUserModel>();
                host.Get<ILobbyService>().SelectGame(Template(host, 3));
                TestHost.Frames(30);

                // The tournament lobby shows the two rounds and the hall of fame; we search round 1.
                var lobby = TestHost.SceneRoot<TournamentLobby>();
                var rounds = lobby.GetComponentInChildren<RoundSelectionBar>();
                Assert.Equal("Overcome 12 players in 2 rounds", Field<TextMeshProUGUI>(rounds, "_labelDescriptionTotalRounds").text);
                Assert.Equal(3, lobby.GetComponentsInChildren<HallOfFamePlayer>().Length);
                Press(rounds, "_playButton");

                // Waiting for the others, the countdown, then the game with its rating bar.
                Until(() => Shown<Transform>(Widget.WaitingOpponent) != null);
                var root = TestHost.SceneRoot<TournamentScreenView>();
                Until(() => Shown<Transform>(Widget.CountdownTimer) != null);
                Assert.Null(Shown<Transform>(Widget.WaitingOpponent));
                Until(() => InState(root, GameplayState.Turn));
                Assert.Equal(4, root.GetComponentsInChildren<TournamentPlayerInfo>().Length);

                // Three turns, each banking three 1s; then we watch the others finish.
                var controls = root.GetComponentInChildren<ControlsBar>();
                for (var turn = 0; turn < 3; turn++)
                {
                    Assert.True(controls.ButtonRoll.interactable);
                    host.Server.NextRoll = new[] { 1, 1, 1, 2, 3, 4 };
                    controls.ButtonRoll.onClick.Invoke();
                    TestHost.Frames(5);
                    Tap(root, 1);
                    Tap(root, 1);
                    Tap(root, 1);
                    controls.ButtonSave.onClick.Invoke();
                    TestHost.Frames(5);
                }
                Assert.True(InState(root, GameplayState.Observe));
                Assert.Equal("3,000", Field<TextMeshProUGUI>(Shown<FinishTournamentRoundDialog>(Widget.EndTournamentRoundPopup), "_score").text);
                Assert.Contains(root.GetComponentsInChildren<TournamentPlayerInfo>(), p => Field<TextMeshProUGUI>(p, "_score").text == "3,000");
                Until(() => Shown<FinishTournamentGameDialog>(Widget.FinishTournamentIngamePopup) != null);
                var place = (int)user.User.GetVariable("PLACE").Value;
                var result = Shown<FinishTournamentGameDialog>(Widget.FinishTournamentIngamePopup);
                Assert.StartsWith(place + "'", Field<TextMeshProUGUI>(result, "_placeText").text);

                // To the lobby: the leave dialog first.
                Press(result, "_closeButton");
                Press(Shown<Dialog>(Widget.Dialog), "_confirm");
                TestHost.Frames(30);
                Assert.Equal("Lobby", host.Loaded.Last());
                Assert.Equal(place == 1 ? 6000 : 4500, user.CoinsBalance);
            }
        }
    }
}
