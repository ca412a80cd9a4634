using System.Linq;

namespace com.telrania.dice.legends.view.common.tween {
    /// <summary>
    /// Samples an animation at a normalised time t.
    /// </summary>
    public interface ISampler {
        /// <summary>
        ///     Sample the action or animation from 0.0&hellip;(1.0f - 1f / framerate).
        /// </summary>
        /// <param name="t">Time.</param>
        void Sample(float t);
    }
}
