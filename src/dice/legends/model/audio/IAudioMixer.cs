using System;

namespace com.telrania.dice.legends.model.audio
{
    public interface IAudioMixer
    {
        /// <summary>
        /// Carries the name of the mixer state just entered.
        /// </summary>
        event Action<string> EnterState;

        void ToggleMusic(bool mute);

        void ToggleSound(bool mute);
    }
}
