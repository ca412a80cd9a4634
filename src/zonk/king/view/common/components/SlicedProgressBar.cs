using UnityEngine;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// Stretches the fill's right anchor to the value, a fraction from 0 to 1.
    /// </summary>
    public class SlicedProgressBar : MonoBehaviour
    {
        [SerializeField] private RectTransform _fill;

        public void SetValue(float value)
        {
            _fill.anchorMax = new Vector2(Mathf.Clamp01(value), _fill.anchorMax.y);
        }
    }
}
