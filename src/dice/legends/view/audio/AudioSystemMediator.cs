/*
 * Connects the mute signal, persistent storage and IAudioMixer to the AudioSystem view. On
 * register, it listens for mute signals and forwards the mixer's EnterState events to the view's
 * snapshot switch; OnRemove undoes both subscriptions. Start applies the saved mute flags. Each
 * later mute signal is both stored and applied, so the next Start restores it.
 */
using com.telrania.dice.legends.model.audio;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.util;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using DataKey = com.telrania.dice.legends.service.persistentstorageproxy.impl.DataKey;

namespace com.telrania.dice.legends.view.audio {
	public class AudioSystemMediator : EventMediator {
		[Inject(ApplicationContext.SignalType.MuteAudioChannel)]
		public Signal<AudioSystem.MixerChannel, bool> MuteChannelSignal { get; set; }

		[Inject] public AudioSystem View { get; set; }

		[Inject] public IPersistentStorage<DataKey> PersistentStorage { get; set; }

		[Inject] public IAudioMixer AudioMixer { get; set; }

		public override void OnRegister() {
			MuteChannelSignal.AddListener(ToggleChannel);
			AudioMixer.EnterState += View.SetAudioMixerSnapshot;
		}

		public override void OnRemove() {
			MuteChannelSignal.RemoveListener(ToggleChannel);
			AudioMixer.EnterState -= View.SetAudioMixerSnapshot;
		}

		public void Start() {
			AudioMixer.ToggleMusic(PersistentStorage.LoadData<bool>(DataKey.MuteMusic));
			AudioMixer.ToggleSound(PersistentStorage.LoadData<bool>(DataKey.MuteSound));
		}

		/// <summary>
		/// A value of true means mute; for example, (Music, true) stores MuteMusic=true and then
		/// calls ToggleMusic(true).
		/// </summary>
		private void ToggleChannel(AudioSystem.MixerChannel channel, bool value) {
			DlLogger.LogInfo(DlLogger.LogCategory.Audio, (value ? "Mute channel " : "Unmute channel ") + channel);
			switch (channel) {
				case AudioSystem.MixerChannel.Music:
					PersistentStorage.SaveData(DataKey.MuteMusic, value);
					AudioMixer.ToggleMusic(value);
					break;
				case AudioSystem.MixerChannel.Sfx:
					PersistentStorage.SaveData(DataKey.MuteSound, value);
					AudioMixer.ToggleSound(value);
					break;
				default:
					// Any channel other than Music or Sfx throws.
					throw new System.ArgumentOutOfRangeException("channel", channel, null);
			}
		}
	}
}
