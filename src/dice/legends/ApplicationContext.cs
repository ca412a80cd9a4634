/*
 * Builds the dependency-injection context for the whole game. The constructor binds objects that
 * only the root view can supply and sets process-wide runtime settings. mapBindings, run when the
 * context starts, registers command chains, model singletons, services, named signals and one
 * mediator. Most bindings are marked CrossContext, so child contexts resolve the same instances.
 * The START event launches a one-shot chain that loads the preloader, network config and asset
 * bundle data, and a second one-shot chain keyed by StartApplicationCommand covers social and
 * game-server login, profile, gifts and tutorial.
 */
using com.telrania.dice.legends.controller.application;
using com.telrania.dice.legends.controller.assetbundle;
using com.telrania.dice.legends.controller.common;
using com.telrania.dice.legends.controller.ftue;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.controller.social;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.audio;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.leaderboard.api;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.assetmanagement;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.service.bonus.impl;
using com.telrania.dice.legends.service.gift;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.lobby.impl;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.service.payments;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.restservice;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.dice.legends.service.userservice.platform;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.preloader.components;
using com.telrania.zonk.king.model.login;
using com.telrania.zonk.king.service.assetmanagement;
using com.telrania.zonk.king.service.assetmanagement.api;
using com.telrania.zonk.king.service.ftue;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.network.impl;
using com.telrania.zonk.king.service.notification.api;
using com.telrania.zonk.king.service.notification.impl;
using com.telrania.zonk.king.service.restservice;
using com.telrania.zonk.king.service.userservice.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.context.impl.extension;
using strange.extensions.signal.impl;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends
{
    /// <summary>
    /// The enums below name bindings, so several values of one type, such as two plain Signal
    /// bindings, can coexist.
    /// </summary>
    public sealed class ApplicationContext : MVCSContext
    {
        /// <summary>
        /// Keys for the scene and audio signals bound in MapSignals; ApplicationRoot injects
        /// LoadScene and UnloadScene by these keys.
        /// </summary>
        public enum SignalType
        {
            LoadScene,
            UnloadScene,
            MuteAudioChannel,
        }

        /// <summary>
        /// Binding names for values taken from the root view; DefaultUserImage names the fallback
        /// Texture2D bound in the constructor.
        /// </summary>
        public enum Variable
        {
            DefaultUserImage,
        }

        /// <summary>
        /// Binds values that exist only on the root view before mapBindings runs; ApplicationRoot
        /// calls Start right after constructing this context, and Start is what triggers
        /// mapBindings.
        /// </summary>
        public ApplicationContext(ApplicationRoot view, bool autoMapping) : base(view, autoMapping)
        {
            // Bound without CrossContext, so only this context resolves the system dialog
            // registry.
            injectionBinder.Bind<IAssetRegistry>().ToValue(view.SystemDialogsRegistry);
            // The root view is the coroutine runner because it is a MonoBehaviour kept alive
            // across scene loads.
            injectionBinder.Bind<ICoroutineManager>().ToValue(view).CrossContext();
            injectionBinder.Bind<Texture2D>().ToName(Variable.DefaultUserImage).ToValue(view.DefaultUserImage).CrossContext();

            // Keeps the device screen from dimming while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // The platform folder name and a quality label derived from the current screen size
            // are stored in RuntimeConfig for other code to read.
            RuntimeConfig.CurrentPlatform = AssetProviderContext.GetPlatformFolderForAssetBundles(Application.platform);
            RuntimeConfig.CurrentQuality = new TextureQuality().GetQuality(Screen.width, Screen.height).ToString();
           
            // Hands the SmartFox default serializer the assembly that contains this code.
            Sfs2X.Protocol.Serialization.DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Runs after mapBindings; the base call goes first so the context finishes its own setup
        /// before the frame rate is capped at 30.
        /// </summary>
        protected override void postBindings()
        {
            base.postBindings();
            Application.targetFrameRate = 30;
        }

        /// <summary>
        /// The order here only groups registrations; no binding is resolved until the START chain
        /// runs, and by then every mapping below exists.
        /// </summary>
        protected override void mapBindings()
        {
            MapCommands();
            MapModel();
            MapServices();
            MapSignals();
            // Each PreloaderPopupView that this context mediates gets a PreloaderPopupMediator
            // attached.
            mediationBinder.Bind<PreloaderPopupView>().ToMediator<PreloaderPopupMediator>();
        }

        private void MapCommands()
        {
            // InSequence makes each command wait for the previous one to finish, and Once drops
            // the binding after its first run, so startup config loading never repeats.
            commandBinder
                .Bind(ContextEvent.START)
                .InSequence()
                .To<LoadPreloaderSceneCommand>()
                .To<LoadNetworkConfigCommand>()
                .To<CheckMaintenanceInConfigCommand>()
                .To<LoadAssetBundleManifestCommand>()
                .To<UpdateAssetBundleCache>()
                .To<SelectDefaultSocialCommand>()
                .Once();

            // Also Once, so dispatching this key a second time does not replay social and server
            // login; the chain ends by running StartApplicationCommand as a command.
            commandBinder
                .Bind<StartApplicationCommand>()
                .InSequence()
                .To<LoadPreloaderSceneCommand>()
                .To<LoginSocialCommand>()
                .To<ConnectGameServerCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserProfileCommand>()
                .To<RequestGiftsStateCommand>()
                .To<LoadTutorialStateCommand>()
                .To<StartTutorialCommand>()
                .To<StartApplicationCommand>()
                .Once();

            // Cancelled and failed social logins take the same recovery path.
            commandBinder.Bind(LoginEvent.LoginCancel).To<SocialLoginFailRootCommand>();
            commandBinder.Bind(LoginEvent.LoginFail).To<SocialLoginFailRootCommand>();

            // Each of these commands is also bound to its own type as key, so it can be dispatched
            // alone, outside the login chain.
            commandBinder.Bind<ConnectGameServerCommand>().To<ConnectGameServerCommand>();
            commandBinder.Bind<LoginGameServerCommand>().To<LoginGameServerCommand>();
            // This chain has no Once, so it can run any number of times; after reconnecting it
            // logs in again and then runs StartApplicationCommand.
            commandBinder.Bind<ReconnectGameServerCommand>().InSequence().To<ReconnectGameServerCommand>().To<LoginGameServerCommand>().To<StartApplicationCommand>();

            commandBinder.Bind<DownloadUserImageCommand>().To<DownloadUserImageCommand>();

            // Sharing permission is requested before the share command runs.
            commandBinder.Bind<FbShareOgCommand>().InSequence().To<FbRequestSharingPermission>().To<FbShareOgCommand>();
        }

        /// <summary>
        /// Every signal here is bound ToValue, so all injectors of one binding share a single
        /// Signal instance; a listener added in one place hears dispatches made elsewhere.
        /// </summary>
        private void MapSignals()
        {
            // LoadScene and UnloadScene stay local to this context, while MuteAudioChannel and the
            // progress signal are CrossContext.
            injectionBinder.Bind<Signal<Scene>>().ToName(SignalType.LoadScene).ToValue(new Signal<Scene>());
            injectionBinder.Bind<Signal>().ToName(SignalType.UnloadScene).ToValue(new Signal());
            injectionBinder.Bind<Signal<AudioSystem.MixerChannel, bool>>().ToName(SignalType.MuteAudioChannel).ToValue(new Signal<AudioSystem.MixerChannel, bool>()).CrossContext();
            injectionBinder.Bind<Signal<float>>().ToName(AssetProviderContext.Signal.ProgressUpdate).ToValue(new Signal<float>()).CrossContext();

            // Popup and widget signals are unnamed, so they are resolved by their generic type
            // alone.
            injectionBinder.Bind<Signal<PopupData>>().ToValue(new Signal<PopupData>()).CrossContext();
            injectionBinder.Bind<Signal<Widget>>().ToValue(new Signal<Widget>()).CrossContext();

            // The plain Signal for HidePreloader differs from the UnloadScene binding only by its
            // name.
            injectionBinder.Bind<Signal<PopupContainer.ScreenLockType>>().ToValue(new Signal<PopupContainer.ScreenLockType>()).ToName(OverlayContext.SignalType.ShowPreloader).CrossContext();
            injectionBinder.Bind<Signal>().ToValue(new Signal()).ToName(OverlayContext.SignalType.HidePreloader).CrossContext();
        }

        private void MapModel()
        {
            injectionBinder.Bind<ApplicationStateMachine>().To<ApplicationStateMachine>().ToSingleton().CrossContext();
            injectionBinder.Bind<ILoginModel>().To<LoginModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<com.telrania.dice.legends.model.user.api.IUserModel>().To<com.telrania.dice.legends.model.user.UserModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IBonusState>().To<BonusState>().ToSingleton().CrossContext();
            injectionBinder.Bind<IPaymentPageModel>().To<PaymentPageModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<ILobbyModel>().To<LobbyModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IGiftsModel>().To<GiftsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<ILeaderboardModel>().To<com.telrania.dice.legends.model.leaderboard.LeaderboardModel>().ToSingleton().CrossContext();
            // There is no ToSingleton here, so each injection gets a new AudioMixerStateMachine.
            injectionBinder.Bind<IAudioMixer>().To<AudioMixerStateMachine>().CrossContext();
        }

        private void MapServices()
        {
            injectionBinder.Bind<ISfsSerializer<BaseCommand>>().To<BinarySerializer>().ToSingleton().CrossContext();
            // Registered under the name PlayerType.Me, so it must be injected with that name.
            injectionBinder.Bind(typeof(ISfsUserProxy<GameUserVariable>)).To(typeof(SmartFoxUserProxy<GameUserVariable>)).ToName(PlayerType.Me).ToSingleton().CrossContext();
            
            injectionBinder.Bind<IRestService>().To<RestService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IGameServer>().To<SmartFoxProxy>().ToSingleton().CrossContext();
            // WatchDogService is constructed here, during mapping, rather than on first injection.
            injectionBinder.Bind<IWatchDogService>().ToValue(new WatchDogService()).CrossContext();
            injectionBinder.Bind<IPlatformFactory>().To<PlatformFactory>().ToSingleton().CrossContext();
            // One SocialPlatform singleton answers to all three interfaces, so the proxy, the
            // notifier and the platform share the same state.
            injectionBinder.Bind<ISocialPlatformProxy>().Bind<ISocialPlatformNotifier>().Bind<ISocialPlatform>().To<SocialPlatform>().ToSingleton().CrossContext();

            injectionBinder.Bind<IAssetProvider>().To<AssetProvider>().ToSingleton().CrossContext();
            // Without CrossContext, child contexts cannot resolve the bundle proxy from here.
            injectionBinder.Bind<IAssetBundleProxy>().To<AssetBundleProxy>().ToSingleton();

            injectionBinder.Bind<ITutorialState>().To<TutorialState>().ToSingleton().CrossContext();
            injectionBinder.Bind<ITutorialService>().To<TutorialService>().ToSingleton().CrossContext();

            injectionBinder.Bind<IBonusService>().To<BonusService>().ToSingleton().CrossContext();

            injectionBinder.Bind<IUserService>().To<UserService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IGiftService>().To<GiftService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IPaymentsService>().To<PaymentsService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ILobbyService>().To<LobbyService>().ToSingleton().CrossContext();

            injectionBinder.Bind<IPersistentStorage<DataKey>>().To<PersistentStorageProxy>().ToSingleton().CrossContext();
            injectionBinder.Bind<INotificationService>().To<NotificationService>().ToSingleton().CrossContext();
        }
    }
}
