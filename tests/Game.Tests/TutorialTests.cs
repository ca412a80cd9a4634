/*
 * Drives the game's tutorials through a test engine host. Host builds a TestHost whose tutorial
 * jackpot scene is filled by TutorialScene. After login, the tests step each tutorial animator by
 * hand with Enter, which sets a behaviour's fields, plays a state and then calls its OnStateEnter.
 * Progress is checked in the local tutorial service and on the game server through ServerStatus,
 * which waits frames for the reply. Another test round-trips the comma-and-colon text form of
 * tutorial state, and PreviewTests checks a result dialog preview and the debug scene's login
 * panel. Every class here is in the Engine collection, so xUnit runs their tests one after another
 * rather than in parallel.
 */
using System.Globalization;
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.game.tutorial;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.debug;
using com.telrania.dice.legends.view.ftue.lobby;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.ftue;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.ftue;
using com.telrania.zonk.king.view.ftue.statemachinebehaviour;
using com.telrania.zonk.king.view.gameplay.common;
using com.telrania.zonk.king.view.gameplay.common.components;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.gameplay.headtohead.components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
    /// <summary>
    /// The tutorials as the program joins them. Their script, an animator controller, is not here:
    /// the tests enter its states' behaviours in script order, as the engine would.
    /// </summary>
    [Collection("Engine")]
    public class TutorialTests
    {
        /// <summary>
        /// Each test gets a fresh host: the culture is pinned, the tutorial jackpot scene's builder
        /// is registered, and a LobbyTutorial prefab is registered under "tutorial" with its _name
        /// set.
        /// </summary>
        private static TestHost Host()
        {
            // With the invariant culture, 1050 formats as "1,050" and 2500 as "2,500" whatever the
            // machine's locale; the dialog asserts depend on that.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var host = new TestHost();
            // Layouts maps a scene name to a builder for that scene's root; this scene is the one
            // a first login lands in.
            host.Layouts["TutorialJackpotGameplay"] = TutorialScene;
            Prefab<LobbyTutorial>("tutorial", "LobbyTutorial", tutorial => Set(tutorial, "_name", "LobbyTutorial"));
            return host;
        }

        /// <summary>The parts the tutorial drives under the scene's root, as its scene file would set them.</summary>
        private static void TutorialScene(GameObject root)
        {
            var view = root.GetComponent<TutorialJackpotContextView>();
            // The model's goal, round count and jackpot; the first test ends at 1050, past the
            // 1000 goal, and the state machine reaches Finish.
            Set(view, "_goalScore", 1000);
            Set(view, "_roundCount", 3);
            Set(view, "_jackpot", 50000.0);
            var table = Part<TableView>(root, "Table");
            // The cup only needs an Animator component here.
            Set(table, "_cup", new GameObject("Cup", typeof(Animator)));
            Set(view, "_tableView", table);
            // The popup registry holds the finish popup that the first test finds in the overlay
            // after the tutorial passes.
            Set(view, "_popupAssetRegistry", Registry("popups", "FinishJackpotTutorialPopup"));
            var entrance = Part<JackpotEntrance>(root, "Entrance");
            Set(entrance, "_textRules", "{0} in {1}");
            Set(entrance, "_rules", Part<TextMeshProUGUI>(entrance.gameObject, "Rules"));
            Set(entrance, "_jackpot", Part<TextMeshProUGUI>(entrance.gameObject, "Jackpot"));
            var controls = Part<ControlsBar>(root, "Controls");
            Set(controls, "_buttonRoll", Part<Button>(controls.gameObject, "Roll"));
            var save = Part<MagicButton>(controls.gameObject, "Save");
            // The target button and animator are taken from the Save object itself, and Press
            // finds that object's Button by name.
            Set(save, "_targetButton", save.GetComponent<Button>());
            Set(save, "_animator", save.GetComponent<Animator>());
            Set(controls, "_buttonSave", save);
            Set(controls, "_alert300", Part<Animation>(controls.gameObject, "Alert"));
            var tutorial = Part<GameplayTutorial>(root, "Tutorial");
            // This name is the key the tutorial service stores the step and passed flag under.
            Set(tutorial, "_name", "GameplayTutorial");
            Set(tutorial, "_screenLock", new GameObject("Lock"));
            // The StaticElementGuide in the first test finds this panel by its name,
            // "Combinations", and lifts it under the animator.
            var panel = Part<CombinationsPanel>(root, "Combinations");
            Set(panel, "_toggle", Part<Toggle>(panel.gameObject, "Toggle"));
            Set(panel, "_cross", Part<Image>(panel.gameObject, "Cross"));
            Set(panel, "_ask", Part<Image>(panel.gameObject, "Ask"));
            Set(tutorial, "_scoringCombinations", panel);
        }

        /// <summary>
        /// Mimics the engine entering a state. Fields come as name/value pairs and are set before
        /// the state plays, so OnStateEnter sees them; an odd count throws on the missing value.
        /// Example: Enter(b, a, "Roll", "_buttonName", "Roll") sets _buttonName to "Roll".
        /// </summary>
        private static void Enter(StateMachineBehaviour behaviour, Animator animator, string state, params object[] fields)
        {
            for (var i = 0; i < fields.Length; i += 2)
            {
                Set(behaviour, (string)fields[i], fields[i + 1]);
            }
            // Playing first makes GetCurrentAnimatorStateInfo report this state, whose short name
            // hash Checkpoint stores as the step.
            animator.Play(state);
            behaviour.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        }

        private static void Press(string button)
        {
            // GameObject.Find only finds active objects, so the button must be active and uniquely
            // named, or this throws on null.
            GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>The status the game server keeps, asked for through the game's own server proxy.</summary>
        private static string ServerStatus(TestHost host)
        {
            // The status is filled only by the callback, so it stays null until the frames let the
            // reply arrive.
            string status = null;
            // Asks the PROFILE service for the logged-in user's status.
            host.Get<IGameServer>().SendRequest<GetTutorialStatusRequest, GetTutorialStatusResponse>(ServiceType.PROFILE,
                new GetTutorialStatusRequest(host.Get<IUserModel>().UserId), r => status = r.Status);
            Frames(10);
            return status;
        }

        /// <summary>
        /// Walks the whole gameplay tutorial: a first login into the tutorial scene, its states in
        /// script order, a banked score of 1050, the pass, and a replay into the lobby.
        /// </summary>
        [Fact]
        public void GameplayTutorialRunsFromTheFirstLoginToTheLobby()
        {
            using (var host = Host())
            {
                var container = OverlayPopups();
                // The finish popup is shown without a loser side, so only the winner's score is
                // checked.
                Popup<GameplayResultDialog>(Widget.FinishJackpotTutorialPopup, dialog => Set(dialog, "_looser", null));

                host.LogIn();
                var root = SceneRoot<TutorialJackpotContextView>();
                var model = Get<ITutorialGamplayModel>(root);
                int[] history = null;
                // Records the round panels' scores on each change; after the single round it holds
                // {1050}.
                model.RoundHistoryChanged += (user, panels) => history = panels.Select(p => p.Score).ToArray();
                // The intro's completion event is what has the tutorial animator enabled, as
                // asserted next.
                root.FireAnimatorEvent(GameplayContextView.AnimatorEventType.AnimationComplete);
                var animator = root.GetComponentInChildren<GameplayTutorial>().Animator;
                Assert.True(animator.enabled);

                // Checkpoint saves the current state's hash as GameplayTutorial's step.
                Enter(new Checkpoint(), animator, "Welcome");
                int step;
                Assert.True(host.Get<ITutorialService>().GetTutorialState("GameplayTutorial", out step));
                Assert.Equal(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, step);
                // A step shows the combinations panel for a second and passes once, though its
                // state updates on while the animator takes the transition (and its trigger).
                var panelGuide = new StaticElementGuide();
                // The loop below runs 31 updates one frame apart, long enough for the one second
                // _exitTime to pass and PassStep to be set.
                Enter(panelGuide, animator, "Combinations", "_gameObjectName", "Combinations", "_exitTime", 1f);
                Assert.Same(animator.transform, GameObject.Find("Combinations").transform.parent);
                var triggers = Get<System.Collections.Generic.HashSet<string>>(animator, "_triggers");
                for (var i = 0; i < 31; i++, Frames(1))
                    panelGuide.OnStateUpdate(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                Assert.Contains("PassStep", triggers);
                // Once the trigger is reset, another update leaves the set empty: the step passes
                // only once.
                animator.ResetTrigger("PassStep");
                panelGuide.OnStateUpdate(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                Assert.Empty(triggers);
                // On exit the panel goes back under the scene root.
                panelGuide.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                Assert.Same(root.transform, GameObject.Find("Combinations").transform.parent);
                Enter(new EnableControls(), animator, "Roll", "_rollButton", true);
                var guide = new ButtonGuide();
                Enter(guide, animator, "Roll", "_buttonName", "Roll");
                Assert.Same(animator.transform, GameObject.Find("Roll").transform.parent);
                Press("Roll");
                guide.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                // Fixes the first roll; the three ones are kept, then 5, 2 and 3 come up for the
                // three dice rolled again.
                Enter(new RollDice(), animator, "FirstRoll", "_dice", new[] { 1, 1, 1, 2, 3, 4 });
                Enter(new HighlightTableDice(), animator, "PickOnes", "_dices", new[] { 1, 1, 1 });
                // SelectDie takes a face value, so each call keeps one die showing 1.
                model.SelectDie(1);
                model.SelectDie(1);
                model.SelectDie(1);
                Enter(new EnableControls(), animator, "Reroll", "_rollButton", true);
                Press("Roll");
                Enter(new RollDice(), animator, "SecondRoll", "_dice", new[] { 5, 2, 3 });
                model.SelectDie(5);
                // While collecting is disabled the Save button only tells the script it was pressed.
                var disable = new DisableCollect();
                Enter(disable, animator, "Wait");
                Enter(new EnableControls(), animator, "Wait", "_saveButton", true);
                Press("Save");
                Assert.Equal(0, model.GetCurrentPlayer().TotalScore);
                // Leaving the state lifts the block, so the next press collects.
                disable.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                Enter(new EnableControls(), animator, "Collect", "_saveButton", true);
                Press("Save");

                // The kept dice bank as 1050, the one round reaches the history, and the game
                // finishes.
                Assert.Equal(1050, model.GetCurrentPlayer().TotalScore);
                Assert.Equal(new[] { 1050 }, history);
                Assert.True(Get<IGameplayStateMachine>(root).IsInState(GameplayState.Finish));
                // PassTutorial marks GameplayTutorial passed in the tutorial service.
                Enter(new PassTutorial(), animator, "Pass");
                Assert.True(host.Get<ITutorialService>().IsPassed("GameplayTutorial"));
                Frames(5);

                var shown = container.GetComponentInChildren<GameplayResultDialog>();
                Assert.Equal("1,050", Get<TextMeshProUGUI>(Get<ResultPlayerInfo>(shown, "_winner"), "_score").text);
                // The tutorial's result dialog keeps its only toggle hidden.
                Assert.False(shown.GetComponentsInChildren<Toggle>(true).Single().gameObject.activeSelf);
                Get<Button>(shown, "_replayButton").onClick.Invoke();
                Frames(90);

                // Replay leaves the tutorial: after the host's first four scene loads come
                // Preloader and then Lobby, and the server's status begins with the passed
                // tutorial.
                Assert.Equal(new[] { "Preloader", "Lobby" }, host.Loaded.Skip(4));
                Assert.StartsWith("GameplayTutorial,", ServerStatus(host));
                Assert.NotNull(SceneRoot<LobbyScreenView>().GetComponentInChildren<LobbyTutorialMediator>());
            }
        }

        /// <summary>
        /// Starts from saved local state with the lobby tutorial at step 42, and checks that it
        /// resumes there and that checkpoints and the pass reach the server.
        /// </summary>
        [Fact]
        public void LobbyTutorialResumesAtItsCheckpointAndSavesItsSteps()
        {
            using (var host = Host())
            {
                // What an earlier run left on the device: the gameplay tutorial passed, the lobby one at a step.
                host.Get<IPersistentStorage<DataKey>>().SaveData<object>(DataKey.TutorialState, "GameplayTutorial,LobbyTutorial:42");
                // The lobby gets a 1920x1080 scaler, button prefabs for three game types and a
                // carousel for the guide to search.
                host.Layouts["Lobby"] = root =>
                {
                    root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
                    Set(root.GetComponent<LobbyScreenView>(), "_buttonViewPrefabRegistry", Registry("buttons", "H2H", "Tournament", "Jackpot"));
                    Carousel(root);
                };
                host.LogIn();

                Assert.Equal("Lobby", host.Loaded.Last());
                // At login the saved text reaches the server unchanged.
                Assert.Equal("GameplayTutorial,LobbyTutorial:42", ServerStatus(host));
                var tutorial = SceneRoot<LobbyScreenView>().GetComponentInChildren<LobbyTutorial>();
                Assert.NotNull(tutorial.GetComponent<LobbyTutorialMediator>());
                var animator = tutorial.GetComponent<Animator>();
                // The animator resumes at the saved hash 42.
                Assert.Equal(42, animator.GetCurrentAnimatorStateInfo(0).shortNameHash);

                Enter(new Checkpoint(), animator, "SelectGame");
                // A new checkpoint replaces 42 with the SelectGame state's hash.
                Assert.Equal("GameplayTutorial,LobbyTutorial:" + animator.GetCurrentAnimatorStateInfo(0).shortNameHash, ServerStatus(host));

                // Released while the carousel is past the duel's button, the step ends with nothing to put back.
                var scroll = SceneRoot<GameTemplateScroll>().GetComponent<ScrollRect>();
                // Position 1 scrolls to the far end; two frames let the scroll settle before the
                // guide looks.
                scroll.horizontalNormalizedPosition = 1;
                Frames(2);
                var early = new SelectGameGuide();
                // The guide clones this prefab onto the chosen button; the engine names the clone
                // "Highlighted(Clone)".
                Enter(early, animator, "SelectGame", "_gameType", GameType.H2H, "_highlightedBackground", EngineHost.NewPrefab("Highlighted"));
                early.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                scroll.horizontalNormalizedPosition = 0;
                Frames(2);

                // The guide lifts the level-1 duel's button above the lock with a highlighted background.
                var guide = new SelectGameGuide();
                Enter(guide, animator, "SelectGame", "_gameType", GameType.H2H, "_highlightedBackground", EngineHost.NewPrefab("Highlighted"));
                Frames(2);
                // Only one template button is lifted under the animator, the level-1 duel titled
                // Beginner Duel.
                var button = animator.GetComponentsInChildren<GameTemplateButton>().Single();
                Assert.Same(animator.transform, button.transform.parent);
                Assert.Equal("Beginner Duel", button.GameTemplate.Title);
                // Finds a named descendant, inactive ones included, or null when there is none.
                System.Func<string, GameObject> part = name => button.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).SingleOrDefault(g => g.name == name);
                var background = part("Background");
                Assert.False(background.activeSelf);
                Assert.NotNull(part("Highlighted(Clone)"));
                var triggers = Get<System.Collections.Generic.HashSet<string>>(animator, "_triggers");
                // No trigger is set before the mouse button is released; the next update after
                // ReleaseMouseButton(0) sets PassStep.
                guide.OnStateUpdate(animator, animator.GetCurrentAnimatorStateInfo(0), 0, null);
                Assert.Empty(triggers);
                EngineHost.ReleaseMouseButton(0);
                guide.OnStateUpdate(animator, animator.GetCurrentAnimatorStateInfo(0), 0, null);
                Assert.Contains("PassStep", triggers);
                // On exit the button goes back into the scroll, its own background shows again and
                // the highlighted clone is gone.
                guide.OnStateExit(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
                Frames(2);
                Assert.Same(SceneRoot<GameTemplateScroll>(), button.GetComponentInParent<GameTemplateScroll>());
                Assert.True(background.activeSelf);
                Assert.Null(part("Highlighted(Clone)"));

                Enter(new PassTutorial(), animator, "Done");
                // The pass moves LobbyTutorial into the passed names, and the status text ends
                // with a comma after the last name.
                Assert.Equal("GameplayTutorial,LobbyTutorial,", ServerStatus(host));
            }
        }

        /// <summary>
        /// Names without a colon are passed and name:step entries are active; "bad:1:2", with two
        /// colons, is dropped from both.
        /// </summary>
        [Fact]
        public void TutorialStateTextFormReadsBack()
        {
            var state = new TutorialState();
            state.Deserialize("intro,jackpot:3,bad:1:2");
            Assert.Equal(new[] { "intro" }, state.PassedTutorials);
            Assert.Equal(3, state.ActiveTutorialState["jackpot"]);
            // Serialize writes the passed names first, then the active name:step entries.
            Assert.Equal("intro,jackpot:3", state.Serialize());

            // Passing moves jackpot from the active steps to the passed names, and the text reads
            // back that way.
            state.PassTutorial("jackpot");
            var readBack = new TutorialState();
            readBack.Deserialize(state.Serialize());
            Assert.Equal(new[] { "intro", "jackpot" }, readBack.PassedTutorials);
            Assert.Empty(readBack.ActiveTutorialState);

            // Null text leaves no passed names.
            readBack.Deserialize(null);
            Assert.Empty(readBack.PassedTutorials);

            // The constructor takes passed names and active steps; PassTutorial moves an active
            // entry the same way on it.
            var built = new TutorialState(new[] { "intro" }, new System.Collections.Generic.Dictionary<string, int> { { "jackpot", 3 } });
            built.PassTutorial("jackpot");
            Assert.Equal(new[] { "intro", "jackpot" }, built.PassedTutorials);
        }
    }

    /// <summary>The result dialog previews of src/test and the Debug scene.</summary>
    [Collection("Engine")]
    public class PreviewTests
    {
        [Fact]
        public void HeadToHeadPreviewSetsUpItsDialog()
        {
            EngineHost.Reset();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var root = new GameObject("Preview");
            // The root stays inactive while the preview's values and the dialog's parts are set,
            // so the preview first runs when it is activated below.
            root.SetActive(false);
            var preview = root.AddComponent<test.gameplay.dialog.result.HeadToHeadResultTest>();
            Set(preview, "_winnerScore", 2500);
            Set(preview, "_loserScore", 1200);
            Set(preview, "_coinBalance", 10000.0);
            Set(preview, "_coinBalanceDelta", 800.0);
            var dialog = Part<GameplayResultDialog>(root, "Dialog");
            foreach (var side in new[] { "_winner", "_looser" })
            {
                var info = Part<ResultPlayerInfo>(dialog.gameObject, side);
                Set(info, "_level", Part<TextMeshProUGUI>(info.gameObject, "Level"));
                Set(info, "_score", Part<TextMeshProUGUI>(info.gameObject, "Score"));
                Set(dialog, side, info);
            }
            Set(dialog, "_winAmount", Part<TextMeshProUGUI>(dialog.gameObject, "WinAmount"));
            Set(dialog, "_shareToggle", Part<Toggle>(dialog.gameObject, "Share"));
            root.SetActive(true);
            Frames(2);

            var texts = dialog.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();
            // Texts in child order: winner level and score, loser level and score, then the win
            // amount, which is the 800 balance delta.
            Assert.Equal(new[] { "0", "2,500", "0", "1,200", "800" }, texts);
            Assert.False(dialog.GetComponentsInChildren<Toggle>(true).Single().gameObject.activeSelf);
        }

        /// <summary>
        /// Fires the application state machine's scene transition into the Debug scene and checks
        /// that the login panel carries its mediator.
        /// </summary>
        [Fact]
        public void DebugSceneMediatesItsLoginPanel()
        {
            using (var host = new TestHost())
            {
                var machine = host.Root.ApplicationStateMachine;
                machine.Fire(machine.SceneTransitionTrigger, Scene.Debug);
                Frames(5);

                var panel = Part<DebugLoginPanel>(SceneRoot<DebugScreenView>().gameObject, "Login");
                // The mediator is expected on the panel's own object.
                Assert.NotNull(panel.GetComponent<DebugLoginPanelMediator>());
            }
        }
    }
}
