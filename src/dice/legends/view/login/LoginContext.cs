/*
 * Sets up the login screen's StrangeIoC context, pairing the login buttons and the preloader popup
 * views with their mediators, so each mediator is created when its view appears in this context.
 */
using com.telrania.dice.legends.view.login.components;
using com.telrania.dice.legends.view.preloader.components;
using com.telrania.zonk.king.view.login.components;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.login
{
  public class LoginContext : MVCSContext
  {
    public LoginContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
    {
    }

    protected override void mapBindings()
    {
      mediationBinder.Bind<LoginButtons>().ToMediator<LoginButtonsMediator>();
      mediationBinder.Bind<PreloaderPopupView>().ToMediator<PreloaderPopupMediator>();
    }
  }
}
