/*
 * Declares a view raising an engine tick that carries a float, and an animation-complete event.
 */
using System;

namespace com.telrania.zonk.king.view.gameplay.common
{
    public interface IGameplayContextView
    {
        event Action<float> EngineTick;
        event Action AnimationComplete;
    }
}
