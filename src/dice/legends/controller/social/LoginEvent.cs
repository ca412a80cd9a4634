/*
 * Two social login outcomes: the user cancelled, or the login failed.
 */
namespace com.telrania.dice.legends.controller.social
{
    public enum LoginEvent
    {
        LoginCancel,
        LoginFail
    }
}
