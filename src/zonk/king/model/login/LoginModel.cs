/*
 * Holds one settable configuration path string, with no logic.
 */
namespace com.telrania.zonk.king.model.login
{
    public class LoginModel : ILoginModel
    {
        public string ConfigPath { get; set; }
    }
}
