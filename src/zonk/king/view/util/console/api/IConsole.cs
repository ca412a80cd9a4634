/*
 * Declares adding output lines to the console and processing its input.
 */
namespace com.telrania.zonk.king.view.util.console.api
{
    public interface IConsole
    {
        void AddLine(string line);
        void ProcessInput();
    }
}
