/*
 * Dialog contract: a Hide call, a flag asking that music volume be lowered, and a Destroyed event
 * that passes the dialog itself.
 */
using System;

namespace com.telrania.dice.legends.Assets.Scripts.view.common.api {
    public interface IAnimatedDialog {
        bool DecreaseMusicVolume { get; }

        event Action<IAnimatedDialog> Destroyed;

        void Hide();
    }
}
