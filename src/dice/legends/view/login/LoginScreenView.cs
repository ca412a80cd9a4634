/*
 * Creates and starts the login context when the screen wakes, then completes TimeTracker's Initial
 * timer.
 */
using com.telrania.dice.legends.util;
using strange.extensions.context.impl;

namespace com.telrania.dice.legends.view.login
{
  public class LoginScreenView: ContextView
  {
    public void Awake()
    {
      context = new LoginContext(this, true);
      context.Start();

      TimeTracker.CompleteTimer(TimeTracker.Elements.Initial, true);
    }
  }
}
