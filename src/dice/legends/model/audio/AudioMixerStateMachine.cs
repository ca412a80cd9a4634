/*
 * Derives an audio mixer state from three flags (music muted, sound muted and music reduced) using
 * a Stateless machine whose guards read those flags. Each public setter changes a flag and fires a
 * trigger only when the value actually changes, and the guards then pick the destination from the
 * new flags. Every transition raises EnterState with the destination's name and is logged.
 * Example: from Default, muting music reaches MuteMusic, muting sound then reaches Mute, and
 * unmuting music then reaches MuteSound.
 */
using com.telrania.dice.legends.util;
using System;
using Stateless;

namespace com.telrania.dice.legends.model.audio
{
    public class AudioMixerStateMachine : StateMachine<AudioMixerStateMachine.MixerState, AudioMixerStateMachine.MixerTrigger>, IAudioMixer
    {
        /// <summary>
        /// The guard lambdas read these fields when a trigger fires, so each setter updates its
        /// field before firing.
        /// </summary>
        private bool _muteMusic;
        private bool _muteSound;
        private bool _reduceMusic;
        
        public AudioMixerStateMachine()
            : this(MixerState.Default, false, false, false)
        {
        }
        
        public AudioMixerStateMachine(MixerState initialState, bool muteMusic, bool muteSound, bool reduceMusic)
            : base(initialState)
        {
            _muteMusic = muteMusic;
            _muteSound = muteSound;
            _reduceMusic = reduceMusic;

            // From Default, Mute goes to whichever mute flag is now set.
            Configure(MixerState.Default)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteMusic, () => _muteMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteSound, () => _muteSound)
                .PermitIf(MixerTrigger.ReduceMusic, MixerState.ReduceMusic, () => _reduceMusic);
            
            Configure(MixerState.MuteMusic)
                .Ignore(MixerTrigger.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.Mute, () => _muteSound)
                .PermitDynamicIf(MixerTrigger.Mute, () => _reduceMusic ? MixerState.ReduceMusic : MixerState.Default, () => !_muteMusic);
            
            Configure(MixerState.MuteSound)
                .Ignore(MixerTrigger.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.Mute, () => _muteMusic)
                .PermitDynamicIf(MixerTrigger.Mute, () => _reduceMusic ? MixerState.ReduceMusic : MixerState.Default, () => !_muteSound);

            Configure(MixerState.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteMusic, () => _muteMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteSound, () => _muteSound)
                .PermitIf(MixerTrigger.ReduceMusic, MixerState.Default, () => !_reduceMusic);

            Configure(MixerState.Mute)
                .Ignore(MixerTrigger.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteSound, () => !_muteMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteMusic, () => !_muteSound);

            OnTransitioned(t =>
            {
                // The null check lets transitions run with no EnterState subscribers.
                if (EnterState != null)
                {
                    EnterState(t.Destination.ToString());
                }
            });
            OnTransitioned(LogTransition);
        }
        
        public event Action<string> EnterState;

        public void ToggleMusic(bool mute)
        {
            // Equal values return early, so calling ToggleMusic(true) twice fires Mute only once.
            if (_muteMusic == mute)
                return;

            _muteMusic = mute;
            Fire(MixerTrigger.Mute);
        }

        public void ToggleSound(bool mute)
        {
            if (_muteSound == mute)
                return;

            _muteSound = mute;
            Fire(MixerTrigger.Mute);
        }

        public void ReduceMusic(bool reduce)
        {
            if (_reduceMusic == reduce)
                return;

            _reduceMusic = reduce;
            Fire(MixerTrigger.ReduceMusic);
        }

        /// <summary>
        /// Logs each transition under the Audio category as source and destination state names.
        /// </summary>
        private static void LogTransition(Transition transition)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Audio, string.Format("Audio mixer transition. {0} -> {1}", transition.Source, transition.Destination));
        }

        public enum MixerState
        {
            Default,
            MuteMusic,
            MuteSound,
            ReduceMusic,
            Mute
        }

        public enum MixerTrigger
        {
            Mute,
            ReduceMusic
        }
    }
}
