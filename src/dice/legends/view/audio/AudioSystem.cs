/*
 * Unity view that holds the serialized AudioMixer and switches it immediately to a snapshot chosen
 * by name.
 */
using com.telrania.dice.legends.util;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Audio;

namespace com.telrania.dice.legends.view.audio {
	public class AudioSystem : View {

		public enum MixerChannel {
			Music, Sfx
		}
		
		[SerializeField] private AudioMixer _audioMixer;

		public void SetAudioMixerSnapshot(string snapshotName) {
			DlLogger.LogInfo(DlLogger.LogCategory.Audio, "Toggle audio mixer snapshot: " + snapshotName);
			var snapshot = _audioMixer.FindSnapshot(snapshotName);
			try {
				// A zero transition time applies the snapshot at once; the catch turns a missing
				// snapshot into a logged error instead of an exception.
				snapshot.TransitionTo(0f);
			} catch (System.NullReferenceException) {
				DlLogger.LogError("Snapshot not found " + snapshotName);
			}
		}
	}
}
