/*
 * Connects the preloader view to three signals and to a loading-error event heard on two
 * dispatchers. Progress values go to SetProgress, the preloader signals show and hide the view,
 * and an error's data goes to ShowError. OnRemove removes each listener that OnRegister adds, from
 * the same dispatcher or signal.
 */
using com.telrania.dice.legends.service.assetmanagement;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.view.preloader.components
{
    /// <summary>
    /// Shows loading progress and loading errors on the preloader. Errors come on this context's
    /// dispatcher or on the cross-context one, as the start-up commands dispatch them on either.
    /// </summary>
    public class PreloaderPopupMediator : EventMediator
    {
        [Inject] public PreloaderPopupView View { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher CrossContextDispatcher { get; set; }

        [Inject(AssetProviderContext.Signal.ProgressUpdate)]
        public Signal<float> ProgressUpdate { get; set; }

        [Inject(OverlayContext.SignalType.ShowPreloader)]
        public Signal<PopupContainer.ScreenLockType> ShowPreloader { get; set; }

        [Inject(OverlayContext.SignalType.HidePreloader)]
        public Signal HidePreloader { get; set; }

        public override void OnRegister()
        {
            // dispatcher is this mediator's own context dispatcher; the same handler also listens
            // on the cross-context one, so either route reaches ShowError.
            dispatcher.AddListener(PreloaderEvent.LoadingError, OnLoadingError);
            CrossContextDispatcher.AddListener(PreloaderEvent.LoadingError, OnLoadingError);
            ProgressUpdate.AddListener(View.SetProgress);
            // The lock type that PopupContainer uses for the tint is passed here to View.Show.
            ShowPreloader.AddListener(View.Show);
            HidePreloader.AddListener(View.Hide);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(PreloaderEvent.LoadingError, OnLoadingError);
            CrossContextDispatcher.RemoveListener(PreloaderEvent.LoadingError, OnLoadingError);
            ProgressUpdate.RemoveListener(View.SetProgress);
            ShowPreloader.RemoveListener(View.Show);
            HidePreloader.RemoveListener(View.Hide);
        }

        private void OnLoadingError(IEvent evt)
        {
            // The event data must be a string, or the cast throws; a null passes on as null.
            View.ShowError((string)evt.data);
        }
    }
}
