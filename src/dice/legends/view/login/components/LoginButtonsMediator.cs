/*
 * Turns login button clicks into a platform selection and starts the application once the platform
 * changes. A click sends an analytics event, disables both buttons and selects Guest or Facebook.
 * The PlatformChanged event then starts the MainLobby timer and dispatches
 * StartApplicationCommand.
 */
using com.telrania.dice.legends.controller.application;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.view.login.components;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.login.components
{
  public class LoginButtonsMediator : EventMediator
  {
    [Inject]
    public LoginButtons View { get; set; }

    [Inject]
    public ISocialPlatformProxy SocialPlatform { get; set; }

    /// <summary>
    /// The cross-context dispatcher lets StartApplicationCommand reach bindings outside the login
    /// context.
    /// </summary>
    [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }

    public override void OnRegister()
    {
      View.LoginFb += OnClickFb;
      View.LoginGuest += OnClickGuest;
      SocialPlatform.PlatformChanged += OnPlatformChanged;
    }

    public override void OnRemove()
    {
      View.LoginFb -= OnClickFb;
      View.LoginGuest -= OnClickGuest;
      SocialPlatform.PlatformChanged -= OnPlatformChanged;
    }

    private void OnClickGuest()
    {
      GoogleAnalytics.Client.SendEventHit("FTUE", "Guest Login");
      // Both buttons are disabled before selecting, so a second click cannot start another
      // selection while the first one is in progress.
      View.SetButtonsInteractable(false);
      SocialPlatform.SelectPlatform(PlatformType.Guest);
    }

    private void OnClickFb()
    {
      GoogleAnalytics.Client.SendEventHit("FTUE", "FB Login");
      View.SetButtonsInteractable(false);
      SocialPlatform.SelectPlatform(PlatformType.Facebook);
    }

    private void OnPlatformChanged()
    {
      TimeTracker.StartTimer(TimeTracker.Elements.MainLobby);
      Dispatcher.Dispatch(typeof(StartApplicationCommand));
    }
  }
}
