using System.Globalization;

namespace com.telrania.zonk.king.model.local
{
    public static class LanguageHelper
    {
        /// <summary>
        /// Two-letter ISO 639-1 code of the system language, upper case ("EN"); English when the
        /// system gives no language.
        /// </summary>
        public static string SystemLanguageToIso()
        {
            var culture = CultureInfo.CurrentUICulture;
            return culture.Equals(CultureInfo.InvariantCulture) ? "EN" : culture.TwoLetterISOLanguageName.ToUpperInvariant();
        }
    }
}
