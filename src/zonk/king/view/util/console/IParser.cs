/*
 * Declares parsing console input into a result and suggesting completions for partial input.
 */
namespace com.telrania.zonk.king.view.util.console
{
    /// <summary>
    /// Because TResult is covariant, a parser of a derived result type can be used where a parser
    /// of its base type is expected.
    /// </summary>
    public interface IParser<out TResult>
    {
        TResult Parse(string input);
        bool CompleteInput(string input, out string suggestion);
    }
}
