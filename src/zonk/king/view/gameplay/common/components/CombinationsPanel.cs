/*
 * A toggle-driven panel that swaps two images. Switching on shows _cross and hides _ask, and
 * switching off does the reverse. The toggle and the content container are exposed to other code.
 */
using com.telrania.dice.legends.model.dto;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.common.components
{
    public class CombinationsPanel : MonoBehaviour
    {
        [SerializeField] private Toggle _toggle;
        [SerializeField] private Image _cross;
        [SerializeField] private Image _ask;
        [SerializeField] private RectTransform _contextContainer;

        private Animator _animator;

        public Toggle Toggle
        {
            get { return _toggle; }
        }
        
        public RectTransform ContextContainer
        {
            get { return _contextContainer; }
        }

        protected void Awake()
        {
            _toggle.onValueChanged.AddListener(OnToggle);
        }

        /// <summary>
        /// Runs only on value changes, so the images keep their prefab state until the first
        /// toggle.
        /// </summary>
        private void OnToggle(bool value)
        {
            _cross.gameObject.SetActive(value);
            _ask.gameObject.SetActive(!value);
        }
     }
}
