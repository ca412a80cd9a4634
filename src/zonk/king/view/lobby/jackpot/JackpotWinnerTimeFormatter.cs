using System;

namespace com.telrania.zonk.king.view.lobby.jackpot
{
    public static class JackpotWinnerTimeFormatter
    {
        /// <summary>
        /// Shows a UTC time in milliseconds as the local time of day, e.g. "14:05".
        /// </summary>
        public static string Format(long timeUtc)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timeUtc).ToLocalTime().ToString("HH:mm");
        }
    }
}
