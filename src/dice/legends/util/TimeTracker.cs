/*
 * Measures named intervals against Time.realtimeSinceStartup. StartTimer records the start time
 * under a name; CompleteTimer removes that entry, computes the elapsed milliseconds, logs them and
 * can send a Google Analytics user-timing hit. The dictionary is static and shared by all callers,
 * so each name can run only once at a time. The Elements overloads use the enum name as the key,
 * so Elements.MainLobby and "MainLobby" refer to the same timer.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Diagnostics;
using GoogleAnalytics;
using Debug=UnityEngine.Debug;

namespace com.telrania.dice.legends.util {
	public class TimeTracker  {
		private static readonly IDictionary<string, float> Timers = new Dictionary<string, float>();

		public enum Elements {
			Initial,
			LoginScreen,
			JackpotTutorial,
			MainLobby,
			PaymentPage,
			LeaderBoard,
			Gifts
		}

		public static void StartTimer(Elements name){
			StartTimer(name.ToString());
		}

		public static void StartTimer(string name){

			var time = Time.realtimeSinceStartup;

			// A second start only warns; the original start time is kept.
			if (Timers.ContainsKey(name)){
				DlLogger.LogWarning(DlLogger.LogCategory.TimeTracking, string.Format("TimerTracker.StartTimer already have timer in the dictionary: {0}", name));
				return;
			}


			Timers.Add(name, time);
			DlLogger.LogInfo(DlLogger.LogCategory.TimeTracking, string.Format("TimerTracker.StartTimer: {0}", name));
		}

		public static void CompleteTimer(Elements name, bool sendToGa = true){
			CompleteTimer(name.ToString(), sendToGa);
		}

		public static void CompleteTimer(string name, bool sendToGa){

			float time;

			// Completing an unknown or already-completed timer only logs a warning and sends
			// nothing.
			if (!Timers.TryGetValue(name, out time)){
				DlLogger.LogWarning(DlLogger.LogCategory.TimeTracking, string.Format("TimerTracker.CompleteTimer Don't have timer in dictionary: {0}", name));
				return;
			}

			Timers.Remove(name);

			// Converts seconds to whole milliseconds with truncation; for example, 1.2345 s
			// becomes 1234.
			var elapsedTime = (int)((Time.realtimeSinceStartup - time) * 1000);

			DlLogger.LogInfo(DlLogger.LogCategory.TimeTracking, string.Format("TimerTracker.CompleteTimer: {0}, {1}, left {2}", name, elapsedTime, Timers.Keys.Count));

			if(sendToGa) {
				Client.SendUserTimingHit("LoadingTime", name, elapsedTime, "AssetsLoading");
			}
		}
	}
}
