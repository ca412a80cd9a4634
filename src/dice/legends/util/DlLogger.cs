/*
 * Static logger over UnityEngine.Debug. Each message must pass a minimum-level check and an
 * optional category whitelist. Messages that pass are prefixed with the bold category name,
 * coloured with rich-text tags for some categories, and sent to Debug.Log, LogWarning or LogError.
 * The level and filter are shared static state, so a SetLogLevel or SetCategoryFilter call affects
 * every later call. Overloads without a category log under Main.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

namespace com.telrania.dice.legends.util {
	public class DlLogger {
		public enum LogLevel {
			Info, Warning, Error, Exception, None
		}

		public enum LogCategory {
			Main, TimeTracking, Login, Sfs, Preloading, Init, Gameplay, Payments, Popups, Audio
		}

		/// <summary>
		/// While this is null, every category passes; an empty list blocks every category.
		/// </summary>
		private static List<LogCategory> _categoryFilter;

		/// <summary>
		/// Categories that have no entry here, such as Main or Payments, are printed bold but
		/// uncoloured.
		/// </summary>
		private static readonly Dictionary<LogCategory, string> _categoryColors = new Dictionary<LogCategory, string> {
			{LogCategory.TimeTracking, "blue"},
			{LogCategory.Sfs, "cyan"},
			{LogCategory.Login, "green"},
			{LogCategory.Preloading, "grey"},
			{LogCategory.Gameplay, "yellow"},
			{LogCategory.Audio, "white"}
		};

		/// <summary>
		/// Info is the lowest level, so by default every level is let through.
		/// </summary>
		private static LogLevel _logLevel = LogLevel.Info;

		public static void SetLogLevel(LogLevel level) {
			_logLevel = level;
		}

		public static void SetCategoryFilter(IEnumerable<LogCategory> interestedCategories) {
			// The sequence is copied, so later changes to the source collection have no effect on
			// the filter.
			_categoryFilter = interestedCategories.ToList();
		}

		public static void LogInfo(object message, Object context = null) {
			LogInfo(LogCategory.Main, message, context);
		}

		public static void LogInfo(LogCategory category, object message, Object context = null) {
			Log(LogLevel.Info, category, message, context);
		}

		public static void LogWarning(object message, Object context = null) {
			LogWarning(LogCategory.Main, message, context);
		}

		public static void LogWarning(LogCategory category, object message, Object context = null) {
			Log(LogLevel.Warning, category, message, context);
		}

		public static void LogError(object message, Object context = null) {
			LogError(LogCategory.Main, message, context);
		}

		public static void LogError(LogCategory category, object message, Object context = null) {
			Log(LogLevel.Error, category, message, context);
		}

		/// <summary>
		/// Exceptions ignore the category filter and are suppressed only when the level is None.
		/// </summary>
		public static void LogException(Exception exception, Object context = null) {
			if (_logLevel == LogLevel.None)
				return;

			UnityEngine.Debug.LogException(exception, context);
		}

		public static void Log(LogLevel level, LogCategory category, object message, Object context = null) {
			// The check relies on the enum order Info < Warning < Error < Exception < None; for
			// example, with level Warning, Info messages are dropped. Since && binds tighter than
			// ||, a message is dropped by either a low level or a category missing from the
			// filter.
			if (_logLevel > level || _categoryFilter != null && !_categoryFilter.Contains(category))
				return;

			string rgb;

			// For example, Login with message "ok" becomes "<color=green><b>Login</b></color> ->
			// ok".
			var categoryColoredString = _categoryColors.TryGetValue(category, out rgb) ? string.Format("<color={1}><b>{0}</b></color>", category, rgb) : string.Format("<b>{0}</b>", category);
			var output = string.Format("{0} -> {1}", categoryColoredString, message);

			switch (level) {
				case LogLevel.Info:
					UnityEngine.Debug.Log(output, context);
					break;
				case LogLevel.Warning:
					UnityEngine.Debug.LogWarning(output, context);
					break;
				case LogLevel.Error:
					UnityEngine.Debug.LogError(output, context);
					break;
				// Exception and None are not valid message levels; any call that reaches here
				// after passing the filter throws.
				case LogLevel.Exception:
				case LogLevel.None:
				default:
					throw new ArgumentOutOfRangeException("level", level, null);
			}
		}
	}
}
