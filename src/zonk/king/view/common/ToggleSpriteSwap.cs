/*
 * Keeps an Image's sprite in step with the Toggle on the same object: Awake caches the Toggle,
 * OnEnable subscribes and applies its current state, and OnDisable unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.common
{
    [RequireComponent( typeof( Toggle ) )]
    public class ToggleSpriteSwap : MonoBehaviour
    {
        [SerializeField] private Sprite _spriteOn;
        [SerializeField] private Sprite _spriteOff;
        [SerializeField] private Image _targetGraphics;
        private Toggle _toggle;


        public void Awake()
        {
            this._toggle = this.GetComponent<Toggle>();
        }

        public void OnEnable()
        {
            this._toggle.onValueChanged.AddListener( this.OnToggleValueChanged );
            // Applies the current state at once, since changes made while disabled were not heard.
            this.OnToggleValueChanged( this._toggle.isOn );
        }

        public void OnDisable()
        {
            // Pairs with the add in OnEnable, so repeated enable cycles never register the handler
            // twice.
            this._toggle.onValueChanged.RemoveListener( this.OnToggleValueChanged );
        }

        private void OnToggleValueChanged(bool value)
        {
            this._targetGraphics.sprite = ( value ) ? this._spriteOn : this._spriteOff;
        }
    }
}
